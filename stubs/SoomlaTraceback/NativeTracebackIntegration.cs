// Stand-in for the Soomla Traceback SDK's integration base class (the game holds only AppLovinTracebackIntegration).
namespace Soomla.Traceback.Integrations
{
    public abstract class NativeTracebackIntegration
    {
        public abstract string GetIntegrationName();

        public abstract string GetIntegrationDisplayName();

        public abstract string GetIntegrationVersion();

        public abstract string[] GetDependencies();

        public abstract string GetiOSClassName();

        public abstract string GetAndroidClassName();
    }
}

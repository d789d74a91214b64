/*
 * Describes the AppLovin integration for the native traceback layer. A single instance, created
 * lazily, reports a fixed name, display name, version and the iOS and Android library files.
 */
namespace Soomla.Traceback.Integrations
{
    public class AppLovinTracebackIntegration : NativeTracebackIntegration
    {
        private const string TAG = "SoomlaTraceback AppLovinIntegration";
        private static AppLovinTracebackIntegration instance;
        /// <summary>
        /// Private, so the only instance comes from the Instance property.
        /// </summary>
        private AppLovinTracebackIntegration() { }
        private static AppLovinTracebackIntegration Instance
        {
            // Built on the first read and reused after that.
            get { return instance ?? (instance = new AppLovinTracebackIntegration()); }
        }

        public override string GetIntegrationName()
        {
            // Lowercase key, separate from the display name below.
            return "applovin";
        }

        public override string GetIntegrationDisplayName()
        {
            return "AppLovin";
        }

        public override string GetIntegrationVersion()
        {
            return "2.3.5";
        }

        public override string[] GetDependencies()
        {
            // The first entry is the iOS static library and the second is the Android jar.
            return new string[] {
                "Plugins/iOS/SoomlaTraceback/libAppLovinTracebackIntegration.a",
                "Plugins/Android/SoomlaTraceback/libs/AppLovinTracebackIntegration.jar"
            };
        }

        public override string GetiOSClassName()
        {
            return "";
        }

        public override string GetAndroidClassName()
        {
            return "";
        }

    }
}

/// <summary>
/// Once the settings bundle is in, runs the base post action and then re-applies the current
/// language.
/// </summary>
public class LoadSettingsBundleTask : LoadInitialBundleTask
{
    public LoadSettingsBundleTask(string bundleName) : base(bundleName)
    {

    }

    public override void DoPostAction()
    {
        base.DoPostAction();
        Language.SwitchLanguage(Language.CurrentLanguage());
    }
}

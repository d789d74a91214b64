/// <summary>
/// After the UI bundle loads, runs the base post action, then gives the main UI controller the
/// bundle's "PopupDatabase" asset.
/// </summary>
public class LoadUIBundleTask : LoadInitialBundleTask
{
    public LoadUIBundleTask(string bundleName) : base(bundleName)
    {
        
    }

    public override void DoPostAction()
    {
        base.DoPostAction();
        MonoSingleton<UIMainController>.Instance.popupDatabase =  MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<PopupDatabase>(BundleName, "PopupDatabase", true);
    }
}

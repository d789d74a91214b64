/// <summary>
/// Task that unloads a bundle on construction, then reloads it and completes once it reports
/// loaded.
/// </summary>
public class ReloadBundleAssetTask : BaseBundleAssetTask
{
    public ReloadBundleAssetTask(string bundleName) : base (bundleName)
    {
        if(AssetBundlesLoader.Instance.IsAssetBundleLoaded(bundleName))
        {
            AssetBundlesLoader.Instance.UnloadAssetBundle(bundleName, true);
        }
    }

    public override void Do()
    {
        if (AssetBundlesLoader.Instance.IsAssetBundleLoaded(BundleName))
        {
            // A call that starts the load leaves the task incomplete; a later call completes it.
            IsCompleted = true;
        }
        else
        {
            AssetBundlesLoader.Instance.LoadAssetBundle(BundleName, true);
        }
    }
}

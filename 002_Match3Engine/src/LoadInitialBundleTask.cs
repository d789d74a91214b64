/// <summary>
/// Loads a whole bundle with no work per asset. Do only marks the task complete when the loader
/// already reports the bundle loaded, so after a load request Do has to run again. A loading screen
/// is asked for only when the bundle isn't cached.
/// </summary>
public class LoadInitialBundleTask : BaseBundleAssetTask
{
    public LoadInitialBundleTask(string bundleName) : base(bundleName)
    {
       
    }
    public override bool IsLoadingScreenRequeired()
    {
        return !MonoSingleton<AssetBundlesLoader>.Instance.IsBundleCached(BundleName);
    }

    public override void Do()
    {
        if (MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(BundleName))
        {
            IsCompleted = true;
        }
        else
        {
            MonoSingleton<AssetBundlesLoader>.Instance.LoadAssetBundle(BundleName, true);
        }
    }
}

/*
 * Completes at once on Do, so it never holds up the scene load. Its post action, which
 * LocationBundlesController runs after all tasks are complete, starts loading the bundle with the
 * flag false unless it is already loaded or cached.
 */
using UnityEngine;

public class PreloadLocationAssetTask : BaseLocationBundleAssetTask
{
    public PreloadLocationAssetTask(string bundleName) : base(bundleName)
    {
    }

    public override void Do()
    {
        IsCompleted = true;
    }

    public override void DoPostAction()
    {
        AssetBundlesLoader assetBundlesLoader = MonoSingleton<AssetBundlesLoader>.Instance;

        if (!(assetBundlesLoader.IsAssetBundleLoaded(BundleName) || assetBundlesLoader.IsBundleCached(BundleName)))
        {
            assetBundlesLoader.LoadAssetBundle(BundleName, false);
        }
    }
}

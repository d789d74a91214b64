/*
 * Task that clears every sprite renderer in the loaded location parts, then unloads the bundle and
 * completes in one call.
 */
using UnityEngine;

public class UnloadLocationAssetTask : BaseLocationBundleAssetTask
{
    public UnloadLocationAssetTask(string bundleName) : base(bundleName)
    {
    }

    public override void Do()
    {
        for (var index = 0; index < _locationAssets.Count; index++)
        {
            // Walks parts, their atlases, each atlas's assets and their renderers, nulling each
            // sprite.
            var part = _locationAssets[index];
            for (var i = 0; i < part.atlases.Count; i++)
            {
                var ab = part.atlases[i];
                for (var j = 0; j < ab.assets.Count; j++)
                {
                    var renders = ab.assets[j].spriteRenderers;
                    for (var k = 0; k < renders.Count; k++)
                    {
                        renders[k].sprite = null;
                    }
                }
            }
        }
       
        // Renderers are cleared even when the bundle is not loaded; the unload itself is skipped
        // then.
        if (AssetBundlesLoader.Instance.IsAssetBundleLoaded(BundleName))
        {
            AssetBundlesLoader.Instance.UnloadAssetBundle(BundleName, false);
        }

        IsCompleted = true;
    }
}

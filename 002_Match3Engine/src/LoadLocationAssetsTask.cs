/*
 * Loads a location bundle and then assigns each sprite listed in its parts to the scene's
 * SpriteRenderers. Do either finishes at once or requests the bundle. When
 * LocationBundlesController hears the bundle has loaded, it calls Do again, and that call reaches
 * PutGameObjects.
 */
using UnityEngine;

public class LoadLocationAssetsTask : BaseLocationBundleAssetTask
{
    public LoadLocationAssetsTask(string bundleName) : base(bundleName)
    {
    }

    public override bool IsLoadingScreenRequeired()
    {
        return !MonoSingleton<AssetBundlesLoader>.Instance.IsBundleCached(BundleName);
    }

    public override void Do()
    {
        // With bundles disabled, the task completes without assigning any sprites.
        if (MonoSingleton<AssetBundlesLoader>.Instance.IsBundlesDisabled())
        {
            IsCompleted = true;
            return;
        }

        if (MonoSingleton<AssetBundlesLoader>.Instance.IsAssetBundleLoaded(BundleName))
        {
            PutGameObjects();
        }
        else
        {
            MonoSingleton<AssetBundlesLoader>.Instance.LoadAssetBundle(BundleName, true);
        }
    }

    /// <summary>
    /// For each part, atlas and listed sprite, this fetches the atlas asset from the bundle and the
    /// sprite by its path, then sets it on every listed renderer. A missing atlas, sprite or
    /// renderer is logged and skipped, so one bad entry doesn't stop the rest.
    /// </summary>
    private void PutGameObjects()
    {
        for (int i = 0; i < _locationAssets.Count; i++)
        {
            LocationAssetManager.LocationPart part = _locationAssets[i];

            for (int j = 0; j < part.atlases.Count; j++)
            {
                LocationAssetManager.LocationSpritesAtlas atlas = part.atlases[j];
                SpriteAssetData atlasAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetLocationAtlasAsset<SpriteAssetData>(BundleName, atlas.spriteAtlasName);
                
                if (atlasAsset == null)
                {
                    Debug.LogErrorFormat("{0}/{1} is null", BundleName, atlas.spriteAtlasName);
                    continue;
                }

                for (int k = 0; k < atlas.assets.Count; k++)
                {
                    string fileName = atlas.assets[k].spritePath;
                    Sprite _sprite = atlasAsset.GetSprite(fileName);

                    if (_sprite == null)
                    {
                        Debug.LogErrorFormat("{0}/{1}/{2} is null", BundleName, atlas.spriteAtlasName, fileName);
                        continue;
                    }

                    var sr = atlas.assets[k].spriteRenderers;
                    for (int l = 0; l < sr.Count; l++)
                    {
                        if (sr[l] == null)
                        {
                            Debug.LogErrorFormat("{0}/{1}/{2} is null", BundleName, atlas.spriteAtlasName, fileName);
                            continue;
                        }

                        sr[l].sprite = _sprite;
                    }
                }
            }
        }
        // Completion is set even when entries were skipped, so errors never stall the controller.
        IsCompleted = true;
    }
}

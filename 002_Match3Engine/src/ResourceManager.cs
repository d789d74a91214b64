using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's settings and prefabs from Resources at the GameConstants paths. Each asset is
/// loaded once and the same object is answered after that, so runtime changes to it (the server
/// flags of GeneralSettings) are seen by every caller.
/// </summary>
public static partial class ResourceManager
{
    private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

    #region Settings

    public static GeneralSettings GetGeneralSettings()
    {
        return Load<GeneralSettings>(GameConstants.PATH_TO_GENERAL_SETTINGS);
    }

    public static SceneSettings GetSceneSettings()
    {
        return Load<SceneSettings>(GameConstants.PATH_TO_SCENE_SETTINGS);
    }

    public static LanguageIconSettings GetLanguageIconSettings()
    {
        return Load<LanguageIconSettings>(GameConstants.PATH_TO_LANGUAGE_SETTINGS);
    }

    public static LanguageNameSettings GetLanguageNameSettings()
    {
        return Load<LanguageNameSettings>(GameConstants.PATH_TO_LANGUAGE_NAME_SETTINGS);
    }

    public static TextAsset GetProductData()
    {
        return Load<TextAsset>(GameConstants.PATH_TO_STORE_PRODUCTS);
    }

    #endregion

    #region Resources

    public static T GetResource<T>(string path) where T : Object
    {
        return Load<T>(path);
    }

    /// <summary>
    /// An empty name loads the folder path itself as the asset.
    /// </summary>
    public static T GetResource<T>(string folder, string name) where T : Object
    {
        return Load<T>(string.IsNullOrEmpty(name) ? folder : folder + "/" + name);
    }

    /// <summary>
    /// The asset held by the AssetReferenceSO of that name under AssetRefsConstants.ASSET_REFERENCES.
    /// </summary>
    public static T GetAssetByReference<T>(string reference) where T : Object
    {
        if (string.IsNullOrEmpty(reference))
        {
            return null;
        }
        AssetReferenceSO assetReference = GetResource<AssetReferenceSO>(AssetRefsConstants.ASSET_REFERENCES, reference);
        return assetReference != null ? assetReference.asset as T : null;
    }

    #endregion

    private static T Load<T>(string path) where T : Object
    {
        Object asset;
        if (!_cache.TryGetValue(path, out asset) || asset == null || !(asset is T))
        {
            asset = Resources.Load<T>(path);
            if (asset == null)
            {
                return null;
            }
            _cache[path] = asset;
        }
        return (T)asset;
    }
}

/*
 * Base for components that store where an asset lives (bundle name, path, asset name) and that put
 * it onto a sibling component when a subclass's LoadObject runs. Subclasses use NeedLoad to say
 * whether collectors should gather them and Clear to detach the asset again.
 */
using UnityEngine;

public abstract class BaseAssetReference : MonoBehaviour
{
    [SerializeField]
    public string assetName;

    [SerializeField]
    [AssetBundle("m_Source")]
    public string bundleName;

    [AssetReference, SerializeField]
    protected string bundlePath;

    [AssetPath("bundlePath", "bundleName", "assetName", true)]
    public string m_Source;

    public abstract bool NeedLoad();
    public abstract void LoadObject();
    public abstract void Clear();

    public enum AssetType
    {
        None = -1,
        Sprite,
        TextMesh,
        Button,
        Primitive,
        Group,
        ParticleSystem
    }

    public abstract AssetType GetAssetType();

    public void AddSource(Object source)
    {

    }

    public void UpdateBundles()
    {
    }

    public void UpdateSource()
    {
    }

    /// <summary>
    /// With a bundle name set, the asset comes from that bundle at bundlePath; with none,
    /// bundlePath alone goes to ResourceManager.
    /// </summary>
    public T GetAssetObject<T>() where T : Object
    {
        T asset = null;
        if (!string.IsNullOrEmpty(bundleName))
        {
            asset = AssetBundlesLoader.Instance.GetBundleAsset<T>(bundleName, bundlePath, true);
        }
        else
        {
            asset = ResourceManager.GetAssetByReference<T>(bundlePath);
        }
        return asset;
    }

    public T GetAssetObject<T>(RefInfo refInfo) where T : Object
    {
		// An empty bundle name with an asset name means the asset sits in the AssetReferenceSO
		// called assetName under AssetReferences; the cast gives null when that asset is not a T.
		if (string.IsNullOrEmpty(refInfo.bundleName) && !string.IsNullOrEmpty(refInfo.assetName))
        {
            var assetRef = ResourceManager.GetResource<AssetReferenceSO>("AssetReferences", refInfo.assetName);
            if (assetRef == null)
            {
                Debug.LogError("asset is null " + refInfo.assetName, gameObject);
                return null;
            }

            return assetRef.asset as T;
        }

        return AssetBundlesLoader.Instance.GetBundleAsset<T>(refInfo.bundleName, refInfo.assetName, true);
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset; it detaches the asset
    /// and then rebuilds the list of the UIAssetReferences on this object or a parent, which must
    /// exist.
    /// </summary>
    private void Reset()
    {
        Clear();
        GetComponentInParent<UIAssetReferences>().FillData();
    }
}

/*
 * Declares App with a version constant, and three PropertyAttribute types that carry only the
 * strings and type handed to their constructors. Also declares AssetBundleObject<T>, a
 * serializable reference that resolves to an asset at runtime. GetSource returns default when
 * m_Source is empty. Otherwise it loads through AssetBundlesLoader by bundleName and bundlePath,
 * or through ResourceManager by bundlePath when no bundle name is set. The typed subclasses fix T,
 * and AssetBundleComponent<T> resolves a GameObject and caches a component on it.
 */
using System;

using UnityEngine;

using UnityEngine.UI;

using UnityEngine.EventSystems;

public class App : MonoBehaviour
{
  public const string Version = "1.0.0";

  public App()
  {
  }
}

/// <summary>
/// AssetBundleObject passes the name of its sibling field "m_Source" here, not a value.
/// </summary>
public class AssetBundleAttribute : PropertyAttribute
{
  public string propertyGuid;

  public AssetBundleAttribute(string propertyGuid)
  {
    this.propertyGuid = propertyGuid;
  }
}

public class AssetReferenceAttribute : PropertyAttribute
{
  public Type type;
  public bool m_warning;

  public AssetReferenceAttribute()
  {

  }

  /// <summary>
  /// The parameterless constructor leaves type null.
  /// </summary>
  public AssetReferenceAttribute(Type type)
  {
    this.type = type;
  }
}

/// <summary>
/// The three string arguments name other serialized fields, not values; AssetBundleObject passes
/// "bundlePath", "bundleName" and "name". fullPath defaults to true in both constructors even
/// though the field initializer is false.
/// </summary>
public class AssetPathAttribute : PropertyAttribute
{
  private const string STRING_EMPTY = "";
  public Type type = null;
  public string propertyPath;
  public string propertyBundleName;
  public string propertyAssetName;

  public bool fullPath = false;
  public string assetPath;
  public string assetBundleName;
  public string assetName;
  public UnityEngine.Object assetObject = null;

  public AssetPathAttribute(Type type, string propertyPath = "", string propertyBundleName = "", string propertyAssetName = "", bool fullPath = true)
  {
    this.type = type;
    this.propertyPath = propertyPath;
    this.propertyBundleName = propertyBundleName;
    this.propertyAssetName = propertyAssetName;
    this.fullPath = fullPath;
  }

  public AssetPathAttribute(string propertyPath = "", string propertyBundleName = "", string propertyAssetName = "", bool fullPath = true)
  {
    this.propertyPath = propertyPath;
    this.propertyBundleName = propertyBundleName;
    this.propertyAssetName = propertyAssetName;
    this.fullPath = fullPath;
  }

}

[System.Serializable]
public class AssetBundleAnimationClip : AssetBundleObject<AnimationClip>
{
}

[System.Serializable]
public class AssetBundleGameObject : AssetBundleObject<GameObject>
{
}

[System.Serializable]
public class AssetBundleSprite : AssetBundleObject<Sprite>
{
  public Sprite GetSprite() => GetSource();
}

[System.Serializable]
public class AssetBundleTexture : AssetBundleObject<Texture>
{
}

[System.Serializable]
public class AssetBundleSkeletonAsset : AssetBundleObject<Spine.Unity.SkeletonDataAsset>
{

}

[System.Serializable]
public class AssetBundleComponent<T> : AssetBundleObject<GameObject> where T : Component
{
  private T component = null;

  /// <summary>
  /// Declared with new, so it hides the base method: a caller holding an
  /// AssetBundleObject&lt;GameObject&gt; reference gets the GameObject, not the component.
  /// </summary>
  public new T GetSource()
  {
    // Unity's bool conversion is false for a destroyed component, so a destroyed cached component
    // is looked up again on the next call.
    if (!component)
    {
      var go = base.GetSource();
      if (go)
        component = go.GetComponent<T>();
    }
    return component;
  }
}

[System.Serializable]
public class AssetBundleObject<T> where T : UnityEngine.Object
{
  [SerializeField]
  public string name;

  [AssetBundleAttribute("m_Source")]
  [SerializeField]
  protected string bundleName;
  [AssetReferenceAttribute]
  [SerializeField]
  protected string bundlePath;

  [AssetPathAttribute("bundlePath", "bundleName", "name")]
  public string m_Source;

  public void AddSource(T source)
  {

  }

  public void UpdateBundles()
  {
  }

  public void UpdateSource()
  {
  }

  public T GetSource()
  {
    T oResult = default(T);

    // m_Source acts only as a gate; its content is not used for loading. Example: m_Source "x"
    // with an empty bundleName loads bundlePath through ResourceManager.
    if (string.IsNullOrEmpty(m_Source))
      return default(T);

    if (!string.IsNullOrEmpty(bundleName))
    {
      oResult = AssetBundlesLoader.Instance.GetBundleAsset<T>(bundleName, bundlePath, true);
    }
    else
    {
      oResult = ResourceManager.GetAssetByReference<T>(bundlePath);
    }
    return oResult;
  }
}

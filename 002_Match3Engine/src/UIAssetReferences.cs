/*
 * Drives BaseAssetReference components: AssetReferenceStarter starts loading in Awake,
 * UIAssetReferences keeps the collected references and loads them once until cleared, and
 * AssetReferenceUtils loads every reference under a GameObject and then applies text styles. In
 * the editor, the Reset callbacks fill the cached fields and the reference arrays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIAssetReferences))]
public class AssetReferenceStarter : MonoBehaviour
{
    [SerializeField]
    private UIAssetReferences _assetReferences;

    protected UIAssetReferences assetReferences
    {
        get
        {
            if (_assetReferences == null)
            {
                _assetReferences = GetComponent<UIAssetReferences>();
            }
            return _assetReferences;
        }
    }

    private void Awake()
    {
        if (assetReferences)
        {
            assetReferences.LoadAssets();
        }
        else
        {
            Debug.Log("AssetReferenceStarter is null", this);
        }
    }

    private void Reset()
    {
        // Reading the property stores the sibling UIAssetReferences in the serialized field when
        // the component is added in the editor.
        var refs = assetReferences; // для инициализации
    }
}

public class UIAssetReferences : MonoBehaviour
{
    public BaseAssetReference[] references;

    private bool m_loaded;

    public virtual void LoadAssets()
    {
        // m_loaded is set before the loop, so repeated calls do nothing until Clear resets the
        // flag; null slots are skipped.
        if (!m_loaded)
        {
            m_loaded = true;
            for (int i = 0; i < references.Length; i++)
            {
                if (references[i] == null)
                    continue;
                references[i].LoadObject();
            }
        }
    }

    public virtual void Clear()
    {
        m_loaded = false;
        for (int i = 0; i < references.Length; i++)
        {
            if (references[i] == null)
                continue;
            references[i].Clear();
        }
    }

    public void FillData()
    {
        // Includes inactive children and keeps only the references whose NeedLoad is true.
        references = GetComponentsInChildren<BaseAssetReference>(true).Where(x => x.NeedLoad() == true).ToArray();
    }

    public void Reset()
    {
        FillData();
        UIBaseWindow baseWindow = GetComponent<UIBaseWindow>();
        if (baseWindow)
        {
            baseWindow.assetReferences = this;
        }
    }
}

public static class AssetReferenceUtils
{
    public static void LoadAssets(GameObject go)
    {
        var references = go.GetComponentsInChildren<BaseAssetReference>(true);
        foreach (var reference in references)
        {
            if (reference.NeedLoad())
            {
                reference.LoadObject();
            }
        }

        // Styles are applied after all references have loaded; unlike
        // UIAssetReferences.LoadAssets, this path keeps no loaded flag and loads everything again
        // on each call.
        var styles = go.GetComponentsInChildren<TextStyleComponent>(true);
        foreach (var style in styles)
        {
            style.ApplyStyle();
        }
    }
}

/*
 * Loading applies every TextStyleComponent on the object. Clearing removes the TMP font and the
 * first style component's text style.
 */
using UnityEngine;
using TMPro;

public class UITextMeshAssetRef : BaseAssetReference
{
    public override AssetType GetAssetType()
    {
        return AssetType.TextMesh;
    }

    public override void LoadObject()
    {
        // Style components apply one by one, in the order GetComponents returns them.
        foreach (var s in GetComponents<TextStyleComponent>())
        {
            s.ApplyStyle();
        }
    }

    public override void Clear()
    {
        TMP_Text textElement = GetComponent<TMP_Text>();
        if (textElement)
        {
            textElement.font = null;
        }

        TextStyleComponent styleComponent = GetComponent<TextStyleComponent>();
        if (styleComponent)
        {
            styleComponent.textStyle = null;
        }
    }

    public override bool NeedLoad()
    {
        return true;
    }
}

/*
 * Style asset, creatable from the asset menu, that replaces a text element's font style flags as a
 * whole.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "Text Styles/Font Style")]
public class TextStyleFontStyle : TextStyleBase
{
    public FontStyles style;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.fontStyle = style;
    }
}

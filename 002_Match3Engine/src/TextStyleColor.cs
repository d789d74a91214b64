/*
 * Sets a text element's color to the serialized color value when applied.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextStyleColor : TextStyleBase
{
    public Color color;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.color = color;
    }
}

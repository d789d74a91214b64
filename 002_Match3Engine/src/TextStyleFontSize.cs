/*
 * Style step that overwrites a text element's font size with a fixed integer.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextStyleFontSize : TextStyleBase
{
    public int fontSize;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.fontSize = fontSize;
    }
}

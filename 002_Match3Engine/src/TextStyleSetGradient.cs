/*
 * Assigns the serialized color gradient preset to a text element, replacing any preset it had.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextStyleSetGradient : TextStyleBase
{
    [SerializeField]
    private TMP_ColorGradient _GradientStyle;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.colorGradientPreset = _GradientStyle;
    }
}

/*
 * Turns a text element's vertex gradient on or off from the serialized flag, which defaults to
 * off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextStyleEnableGradient : TextStyleBase
{
    [SerializeField]
    private bool _value = false;
    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.enableVertexGradient = _value;
    }
}

/*
 * Shows a slider's normalized value as a whole percentage, rounding 0.456 to 46.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UISliderPercent : MonoBehaviour
{
    public TMP_Text textElement;

    public void SetValue(Slider slider)
    {
        textElement.SetText(slider.normalizedValue.ToString("P0"));
    }
}

/*
 * Debug control that binds a slider to Time.timeScale. Its listener is added on enable and all are
 * removed on disable, and the default resets both scale and slider to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeScaleController : MonoBehaviour
{
    public Slider timeScaleSlider;

    private void OnEnable()
    {
        timeScaleSlider.onValueChanged.AddListener((x) => { SetTimeScale(x); });
    }

    private void OnDisable()
    {
        timeScaleSlider.onValueChanged.RemoveAllListeners();
    }

    public void SetTimeScale(float value)
    {
        Time.timeScale = value;
    }

    public void SetDefaultTimeScale()
    {
        Time.timeScale = 1;
        timeScaleSlider.value = 1;
    }
}

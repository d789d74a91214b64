/*
 * Service popup with optional progress. SetProgress shows the bar and stores a callback that
 * Update polls every frame, and closing clears the callback so polling stops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIServiceDownloadPopup : UIServicePopup
{
    public GameObject progress;
    public Slider progressSlider;
    public TMP_Text progressText;
    protected Func<float> GetProgressAction { get; set; }


    public void SetProgress(Func<float> getProgressAction)
    {
        progress.SetActive(true);
        GetProgressAction = getProgressAction;
    }

    public void UpdateText()
    {
        if (GetProgressAction == null) return;

        var value = GetProgressAction.Invoke();
        // Truncates to a whole percent, e.g. 0.456 shows "45" while the slider gets 0.456.
        var progressInt = (int) (value * 100);
        progressText.text = progressInt.ToString();
        progressSlider.value = value;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        GetProgressAction = null;
    }

    public void Update()
    {
        UpdateText();
    }
}

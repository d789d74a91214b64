/*
 * Adds a struck old price, a discount badge and a countdown to the special pack view.
 * UpdateElements runs the base refresh first and then each part, and a part is skipped when its
 * root element is unassigned. _timerUpdater drives the countdown by calling UpdateTimerText, which
 * closes the window once the offer has expired.
 */
using System;
using UnityEngine;

public class UISpecialOfferPack : UISpecialPack
{
    public TMPro.TMP_Text _oldPriceTextElement;
    public GameObject _percentRoot;
    public TMPro.TMP_Text _percentTextElement1;
    public GameObject _timerElement;
    public UIUpdater _timerUpdater;
    public TMPro.TMP_Text _timerTextElement;

    public override void UpdateElements()
    {
        base.UpdateElements();

        UpdateOldPriceTextElement();
        UpdatePercentElements();
        UpdateTimerElemets();
    }

    private void UpdatePercentElements()
    {
        if (_percentRoot != null)
        {
            // The badge is hidden when Percent is zero or less, but its text is still written.
            _percentRoot.SetActive(_specialOffer.Percent > 0);

            _percentTextElement1.text = $"{_specialOffer.Percent}%";
        }
    }

    private void UpdateOldPriceTextElement()
    {
        if (_oldPriceTextElement == null)
        {
            return;
        }

        var oldPrice = _specialOffer.GetLocalizedOldPriceText();
        var hasOldPrice = !string.IsNullOrEmpty(oldPrice);

        _oldPriceTextElement.gameObject.SetActive(hasOldPrice);
        
        if (hasOldPrice)
        {
            _oldPriceTextElement.text = _specialOffer.GetLocalizedOldPriceText();
        }
    }

    private void UpdateTimerElemets()
    {
        if (_timerElement != null)
        {
            if (_specialOffer.IsTimedOffer())
            {
                _timerUpdater.StartUpdater(UpdateTimerText);
                _timerElement.SetActive(true);
                // The text is also filled directly, so the label shows a value on this refresh.
                UpdateTimerText();
            }
            else
            {
                _timerUpdater.StopUpdater();
                _timerElement.SetActive(false);
            }
        }
    }

    private void UpdateTimerText()
    {

        if (_specialOffer.Expired)
        {
            CloseWindow();
            return;
        }

        int totalSec = _specialOffer.GetSecondsLeft();

        if (totalSec >= 0)
        {
            // Hours come from TotalHours, so durations longer than a day keep counting up: 90061
            // seconds shows 25:01:01. A negative value leaves the text unchanged.
            TimeSpan timeSpan = new TimeSpan(0, 0, totalSec);

            int hours = (int)Math.Floor(timeSpan.TotalHours);

            _timerTextElement.text = $"{hours:00}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
        }
    }
}

/*
 * Sale notification that shows a countdown only for timed offers, ticking once a second. It hides
 * itself when the offer expires or is no longer available at its location flags.
 */
using UnityEngine;

public class UISaleNotificationWithTimeElement : UISaleNotificationElement
{
    protected override void UpdateTimerElemets()
    {
        if (Origin.IsTimedOffer())
        {
            // The timer text is optional; the updater still runs without it.
            if (this._timerTextElement != null)
            {
                _timerTextElement.gameObject.SetActive(true);
            }
            _timerUpdater.StartUpdater(this.UpdateTimerText, 1f);
        }
        else
        {
            _timerUpdater.StopUpdater();
            if (this._timerTextElement != null)
            {
                _timerTextElement.gameObject.SetActive(false);
            }
        }
    }

    protected override void UpdateTimerText()
    {
        if (Origin.Expired || !Origin.IsAvailableOnLocation(Origin.LocationFlags))
        {
            this.gameObject.SetActive(false);
            return;
        }
        var timeLeft = Origin.GetSecondsLeft();
        SetTimerText(timeLeft);
    }
}

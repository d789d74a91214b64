/*
 * Notification icon for a special offer that shows its remaining time and opens the offer when
 * clicked. Setting the offer starts a repeating updater on UpdateTimerText. That method hides the
 * whole element once the offer is unavailable at its location or its showing hours have passed,
 * leaves permanent offers alone, and otherwise formats the seconds left.
 */
using System;
using TMPro;
using UnityEngine;

public class UISaleNotificationElement : UIObject<SpecialOffer> 
{
    private const string TIME_FORMAT_DAYS    = "TimerFormat.Days";
    private const string TIME_FORMAT_HOURS   = "TimerFormat.Hours";
    private const string TIME_FORMAT_MINUTES = "TimerFormat.Minutes";

    [SerializeField] protected UIUpdater _timerUpdater = default;
    [SerializeField] protected TMP_Text  _timerTextElement = default;

    protected override void OnOriginSet()
    {
        base.OnOriginSet();

        UpdateTimerElemets();
        UpdateTimerText();
    }

    protected virtual void UpdateTimerElemets()
    {
        if(_timerTextElement != null) _timerTextElement.gameObject.SetActive(true);
        _timerUpdater.StartUpdater(UpdateTimerText, 1);
        // Permanent offers in the timed list whose showing hours have not passed hide the timer
        // text; SetTimerText(0) then clears any old text.
        if(Origin.IsInTimedList() && !Origin.IsShowingHoursPassed() && Origin.IsPermanent() && _timerTextElement != null)
            _timerTextElement.gameObject.SetActive(false);
        SetTimerText(0);
    }

    protected virtual void UpdateTimerText()
    {
        if(!Origin.IsAvailableOnLocation(Origin.LocationFlags))
        {
            gameObject.SetActive(false);
            return;
        }
                
        // Permanent offers keep the empty text left by UpdateTimerElemets.
        if(Origin.IsPermanent()) return;

        if(Origin.IsShowingHoursPassed()) 
        {
            gameObject.SetActive(false);
            return;
        }
        
        int secondsLeft = Origin.GetTimedSecondsLeft();
        SetTimerText(secondsLeft);
    }

    protected void SetTimerText(int secondsLeft)
    {
        // Negative values are treated as zero, and zero shows no text at all.
        secondsLeft = secondsLeft >= 0 ? secondsLeft : 0;

        if(secondsLeft > 0)
        {
                var timeSpan = new TimeSpan(0, 0, secondsLeft);

                int days    = timeSpan.Days;
                int hours   = timeSpan.Hours;
                int minutes = timeSpan.Minutes;
                int seconds = timeSpan.Seconds;

                // Picks the largest non-zero unit plus the next one down. Examples: 90061 seconds
                // shows 1 day and 1 hour, 3700 shows 1 hour and 1 minute, and 59 shows 0 minutes
                // and 59 seconds.
                if(days != 0)
                {
                    string daysFormat = Language.Get(TIME_FORMAT_DAYS, "Common");
                    _timerTextElement.text = string.Format(daysFormat, days, hours);
                }
                else if (hours != 0)
                {
                    string hourFormat = Language.Get(TIME_FORMAT_HOURS, "Common");
                    _timerTextElement.text = string.Format(hourFormat, hours, minutes);
                }
                else
                {
                    string minutesFormat = Language.Get(TIME_FORMAT_MINUTES, "Common");
                    _timerTextElement.text = string.Format(minutesFormat, minutes, seconds);
                }
            
        }
        else
        {
            _timerTextElement.text = string.Empty;
        }
    }

    public void OnIconClick()
    {
        MonoSingleton<GameController>.Instance.SpecialOffers.ShowSpecialOffer(Origin, false);

        // Offers at this location also open the bank popup, with an empty close callback.
        if(Origin.LocationFlags == SpecialOfferLocation.DefaultOrNoLives)
        {
            var bank = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
            bank.OpenPopup("coins_button", "coins", "none", x => {});
        }
    }
}

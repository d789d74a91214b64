/*
 * Match-3 launch button: with an event key it starts that event's match-3, without one the regular
 * match-3. On enable it hooks the click, looks the event up by key once and caches it, then shows
 * a countdown only for timed events. The countdown text is refreshed every 0.5 seconds, and its
 * format is picked by the largest nonzero unit of the time left.
 */
using TMPro;
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

public class UIMatch3EventButton : UIAdditionalMatch3Button
{
    [Header("Match3EventButton")]
    public TMP_Text timerTextElement;

    public UIUpdater timerUpdater;

    public Image buttonView;

    protected EventItem m_SpecialEvent;

    public override void OnEnable()
    {
        if (button)
        {
            button.onClick.AddListener(this.OnClickButton);
        }
        
        if(m_SpecialEvent == null && !string.IsNullOrEmpty(key))
            m_SpecialEvent = MonoSingleton<GameController>.Instance.EventController.GetByKey(key);

        if (m_SpecialEvent != null && m_SpecialEvent.IsTimedEvent())
        {
            SetTimer(true);
        }
        else
        {
            SetTimer(false);
        }
    }

    /// <summary>
    /// Only stores the values; the timer is re-evaluated on the next OnEnable.
    /// </summary>
    public void SetButton(Match3Engine.Match3Type type, string key)
    {
        this.type = type;
        this.key = key;
    }

    public override void OnClickButton()
    {
        UIGameWindow uiGameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

        if (!string.IsNullOrEmpty(key))
        {
            uiGameWindow.OnStartEvenMatch3ButtonClick(type, key);
        }
        else
        {
            uiGameWindow.OnStartMatch3ButtonClick();
        }

        // Listeners run after the match-3 start request has been made.
        InvokeOnClick();
    }

    private void StartTimer()
    {
        if (timerUpdater == null)
        {
            // Without an assigned updater it falls back to the one on the timer text.
            timerUpdater = timerTextElement.GetComponent<UIUpdater>();
        }

        // Stopped first so that only one update loop runs.
        timerUpdater.StopUpdater();
        timerUpdater.StartUpdater(UpdateTimerText, 0.5f);
    }

    private void UpdateTimerText()
    {
        int secondsLeft = GetSecondsLeft();
        // Expired time is clamped to zero and shows as 0 minutes 0 seconds.
        secondsLeft = secondsLeft >= 0 ? secondsLeft : 0;

        if (secondsLeft >= 0)
        {
            var timeSpan = new System.TimeSpan(0, 0, secondsLeft);
            int days = timeSpan.Days;
            int hours = timeSpan.Hours;

            // E.g. 90061 s is 1 day 1 h, giving days format (1, 1); 3725 s gives hours format (1,
            // 2); 125 s gives minutes format (2, 5).
            if(days != 0)
            {
                string format = Language.Get("TimerFormat.Days", "Common");
                timerTextElement.text = string.Format(format, days, hours);
            }
            else if(hours != 0)
            {
                string format = Language.Get("TimerFormat.Hours", "Common");
                timerTextElement.text = string.Format(format, hours, timeSpan.Minutes);
            }
            else
            {
                string format = Language.Get("TimerFormat.Minutes", "Common");
                timerTextElement.text = string.Format(format, timeSpan.Minutes, timeSpan.Seconds);
            }
        }
    }

    private int GetSecondsLeft()
    {
        // Reached only after OnEnable has found a non-null timed event.
        return m_SpecialEvent.GetSecondsLeft();
    }

    protected void SetTimer(bool condition)
    {
        // With no updater assigned, the timer is neither shown nor started, so StartTimer's
        // fallback is not reached from here.
        if (timerUpdater == null)
        {
            return;
        }

        if (condition)
        {
            timerUpdater.gameObject.SetActive(true);
            StartTimer();
        }
        else
        {
            timerUpdater.gameObject.SetActive(false);
        }
    }
}

/*
 * Notification widget that tracks a SpecialEventItem. Init subscribes to the item's update event
 * and refreshes at once. Each update starts or stops a once-per-second countdown, depending on
 * whether the event is timed and still running. At zero, the countdown notifies the item and hides
 * the timer. OnDestroy unsubscribes, so Init must have been called first.
 */
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIEventNotification : MonoBehaviour
{
    public UIUpdater timerUpdater;
    public TextMeshProUGUI timerTextElement;
    
    protected SpecialEventItem m_Item;
    
    public virtual void Init(SpecialEventItem item)
    {
        m_Item = item;
        m_Item.OnUpdateEvent += OnUpdateEvent;
        OnUpdateEvent();
    }

    protected virtual void OnDestroy()
    {
        m_Item.OnUpdateEvent -= OnUpdateEvent;
    }

    protected virtual void OnUpdateEvent()
    {
        if (m_Item.IsTimedEvent())
        {
            UpdateTimerElemets();
        }
        else
        {
            OffTimer();
        }
    }

    protected virtual void UpdateTimerElemets()
    {
        // Returns early only when both timer references are missing.
        if (timerTextElement == null && timerUpdater == null)
        {
            return;
        }

        var isEventEnd = m_Item.IsEventEnd();
        if (!isEventEnd)
        {
            StartTimer();
        }
        else
        {
            OffTimer();
        }
    }

    protected void StartTimer()
    {
        timerTextElement.gameObject.SetActive(true);
        timerUpdater.StartUpdater(UpdateTimerText, 1.0f);
    }

    protected virtual void OffTimer()
    {
        if (timerTextElement != null && timerUpdater != null)
        {
            timerUpdater.StopUpdater();
            timerTextElement.gameObject.SetActive(false);
        }
    }

    protected virtual void UpdateTimerText()
    {
        var seconds = GetSecondsLeft();
        // A negative remainder is clamped to zero, which ends the timer.
        seconds = seconds >= 0 ? seconds : 0;
        if (seconds > 0)
        {
            var time = new System.TimeSpan(0, 0, seconds);

            var days = time.Days;
            var hours = time.Hours;
            // The largest nonzero unit picks the format. For example, 90061 seconds shows 1 day
            // and 1 hour, 3725 seconds shows 1 hour and 2 minutes, and 125 seconds shows 2 minutes
            // and 5 seconds.
            if (days != 0)
            {
                var daysString = Language.Get("TimerFormat.Days", "Common");
                timerTextElement.text = string.Format(daysString, days, hours);
            }
            else
            {
                if (hours != 0)
                {
                    var hoursString = Language.Get("TimerFormat.Hours", "Common");
                    timerTextElement.text = string.Format(hoursString, hours, time.Minutes);
                }
                else
                {
                    var minutesString = Language.Get("TimerFormat.Minutes", "Common");
                    timerTextElement.text = string.Format(minutesString, time.Minutes, time.Seconds);
                }
            }
        }
        else
        {
            m_Item.NotificationTimerEnd();
            OffTimer();
        }
    }

    protected virtual int GetSecondsLeft()
    {
        return m_Item.GetSecondsLeft();
    }

    public virtual void OnSelect()
    {
        m_Item.ShowPopup();
    }
}

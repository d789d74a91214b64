/*
 * Opens the line event's per-level task window, hides the chests for levels already passed, and
 * runs a countdown timer that ends the event when it reaches zero. Window state changes drive the
 * points display. Points refresh during the open animation, the next-level chest animates once the
 * window is live, and the handler unsubscribes on close.
 */
using System;
using TMPro;
using UnityEngine;

namespace LineEvent
{
    public class UILineTasksForLevelPart : UILinePart
    {

        [SerializeField] protected TMP_Text timerTextElement;
        [SerializeField] protected UIUpdater timerUpdater;

        public override void OpenWindow()
        {
            OnCurrentWindowState += OnCurrentWindowStateChanged;

            var activePart = m_LineEventItem.GetActivePart();
            // With no active part, or an active part that is not available, the event windows are
            // unsubscribed and the window is not opened.
            if (activePart == null || !activePart.IsAvailable)
            {
                var part = m_LineEventItem.GetPart<UIEventPart>();
                if (part != null)
                {
                    part.UnsubscribeEventWindows();
                }
                return;
            }

            base.OpenWindow();
                
            // Reward child packs and m_Chests share indices, so m_Chests needs at least as many
            // entries as there are packs. A chest hides once CurrentLevel reaches its pack's
            // level.
            var points = activePart.Reward.ChildPacks;
            for (var i = 0; i < points.Count; i++)
            {
                if (m_LineEventItem.CurrentLevel >= points[i].Level)
                {
                    m_Chests[i].gameObject.SetActive(false);
                }
            }
            
            StartTimer();
            m_Chests.ForEach(x => x.OverrideSorting = false);
        }

        protected virtual void StartTimer()
        {
            // Stopping first keeps a single updater running when the window is reopened.
            // UpdateTimerText is then called with an interval of .5.
            timerUpdater.StopUpdater();
            timerUpdater.StartUpdater(UpdateTimerText, .5f);
        }

        protected void UpdateTimerText()
        {
            // Negative remaining time is treated as zero.
            var totalSecondsLeft = m_LineEventItem.GetSecondsLeft();
            totalSecondsLeft = totalSecondsLeft >= 0 ? totalSecondsLeft : 0;

            if (totalSecondsLeft >= 0)
            {
                // The largest non-zero unit picks the format. 93,784 s is 1 day 2 h, so it uses
                // the days format with (1, 2). 3,725 s is 1 h 2 min 5 s, so it uses the hours
                // format with (1, 2). Under an hour, minutes and seconds are shown.
                var remainingTime = new TimeSpan(0, 0, totalSecondsLeft);
                var days = remainingTime.Days;
                var hours = remainingTime.Hours;
                
                if (days != 0)
                {
                    var daysTranslatableString = Language.Get("TimerFormat.Days", "Common");
                    timerTextElement.text = string.Format(daysTranslatableString, days, hours);
                }
                else if (hours != 0)
                {
                    var hoursTranslatableString = Language.Get("TimerFormat.Hours", "Common");
                    timerTextElement.text =  string.Format(hoursTranslatableString, hours, remainingTime.Minutes);
                }
                else
                {
                    var minutesTranslatableString = Language.Get("TimerFormat.Minutes", "Common");
                    timerTextElement.text =  string.Format(minutesTranslatableString, remainingTime.Minutes, remainingTime.Seconds);
                }

                // The timer tick that shows zero also ends the event.
                if (totalSecondsLeft == 0)
                {
                    m_LineEventItem.EndEvent();
                }
            }
        }

        /// <summary>
        /// Example: with CurrentLevel 4 and GiftPoints [5, 10], the RunTime state animates chest
        /// index 0.
        /// </summary>
        public void OnCurrentWindowStateChanged(UIBaseWindow.WindowState windowState)
        {
            if (windowState == UIBaseWindow.WindowState.OpenAnimation)
            {
                pointsManager.RefreshPoints(m_LineEventItem.CurrentLevel, false);
            }
            
            if (windowState == UIBaseWindow.WindowState.RunTime &&
                pointsManager.PointsPresetData.GiftPoints.Contains(m_LineEventItem.CurrentLevel + 1))
            {
                AnimateChest(pointsManager.PointsPresetData.GiftPoints.FindIndex(x => x == m_LineEventItem.CurrentLevel + 1));
            }

            if (windowState == UIBaseWindow.WindowState.Closed)
            {
                OnCurrentWindowState -= OnCurrentWindowStateChanged;
            }
        }
    }
}

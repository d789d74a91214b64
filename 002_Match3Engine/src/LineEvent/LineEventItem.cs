/*
 * A special event item whose progress is a completed-level counter, loaded from and saved to the
 * event data's progress field. The event counts as ended once the counter reaches levelsToComplete
 * or the base end rule holds. Popups and notifications are skipped when their names are empty, and
 * opening the popup also reports analytics.
 */
using System;
using UnityEngine;

namespace LineEvent
{
[CreateAssetMenu(menuName = "SpecialEvent/LineEventItem")]
[Serializable]
	public class LineEventItem : SpecialEventItem
	{
		[Header("Line Event")]
		public int levelsToComplete;

		public int CurrentLevel { get; set; }

		public override void Load( EventData.SEvent sEventData )
		{
			base.Load(sEventData);
			CurrentLevel = sEventData.progress;
		}

		public override void Save( EventData.SEvent sEventData )
		{
			base.Save(sEventData);
			sEventData.progress = CurrentLevel;
		}

		public LineEventPart GetActivePart()
		{
			// Looks up a LineEventPart that is active for the currently loaded match3 type;
			// callers treat null as no active part.
			LineEventPart part = GetPart<LineEventPart>(( LineEventPart x ) => x.IsActive);
			return part;
		}

		public override UIEventNotification GetNotificationElementPrefab()
		{
			if (string.IsNullOrEmpty(notificationObject.name))
			{
				return null;
			}
			return base.GetNotificationElementPrefab();
		}

		public override void ShowPopup()
		{
			if (!string.IsNullOrEmpty(popupName))
			{
				base.ShowPopup();
			}
		}

		public override void SendAnalyticsOnOpenPopup()
		{
			base.SendAnalyticsOnOpenPopup();
			if (MonoSingleton<AnalyticsController>.HasInstance)
			{
				// Analytics get the seconds left and a fixed count of 1 before the show-up event
				// is sent; this is skipped when no AnalyticsController exists.
				MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.parrotShowUpData.SetData(GetSecondsLeft(), 1);
				MonoSingleton<AnalyticsController>.Instance.ParrotShowUp();
			}
		}

		public override void ShowNotificationItem()
		{
			if (!string.IsNullOrEmpty(notificationObject.name))
			{
				base.ShowNotificationItem();
			}
		}

		public override bool IsEventEnd()
		{
			// For example, with levelsToComplete 5 a CurrentLevel of 5 ends the event even if time
			// remains.
			bool isEnd = CurrentLevel >= levelsToComplete || base.IsEventEnd();
			return isEnd;
		}
	}
}

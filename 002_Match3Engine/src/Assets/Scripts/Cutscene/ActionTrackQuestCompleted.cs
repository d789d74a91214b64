/*
 * Cutscene node that reports the completion of the parent quest to analytics, shows that quest's
 * tooltip and saves progress. Start and ForceFinish do the same tracking and saving, so a skipped
 * cutscene still records the completion. Analytics is skipped when no AnalyticsController exists,
 * and saving is skipped when no StorageController exists.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Quests;
using Assets.Scripts.Core;
using Tooltips;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	internal class ActionTrackQuestCompleted : ActionNode
	{
		public Quest parent;

		public override void Start()
		{
			base.Start();
			// Tracking runs before the save, so the save already reflects any state the tracking
			// step changes.
			TrackQuestCompleted();
			if (MonoSingleton<StorageController>.HasInstance)
			{
				MonoSingleton<StorageController>.Instance.SaveAll(false);
			}
			Finish();
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			TrackQuestCompleted();
			if (MonoSingleton<StorageController>.HasInstance)
			{
				MonoSingleton<StorageController>.Instance.SaveAll(false);
			}
		}

		private void TrackQuestCompleted()
		{
			if (!MonoSingleton<AnalyticsController>.HasInstance)
			{
				return;
			}
			// The balance is copied into a new dictionary, so later currency changes do not alter
			// the tracked event.
			var trackQuestData = new TrackQuestData
			{
				taskId = parent.Id,
				taskType = "main_quest",
				taskActionId = "passed",
				currencySpent = parent.PriceCurrency,
				locationUnlocked = !parent.GetCurrentPack().AnyAvailableQuest(),
				currencyBalance = new Dictionary<int, int>(MonoSingleton<StorageController>.Instance.Progress.Currency)
			};
			// The tooltip uses ParentQuest, reached through the stage, while the event data uses
			// the parent field; both must be set.
			MonoSingleton<TooltipsController>.Instance.ShowTooltip(ParentQuest.Id);
			MonoSingleton<AnalyticsController>.Instance.TrackQuestComplete(trackQuestData);
			// An unlocked location also sends two location events, restored first and opened
			// second.
			if (trackQuestData.locationUnlocked)
			{
				TrackLocation();
			}
		}

		private void TrackLocation()
		{
			MonoSingleton<AnalyticsController>.Instance.TrackLocation(MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.locationAnalyticsData.restoredLocation);
			MonoSingleton<AnalyticsController>.Instance.TrackLocation(MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.locationAnalyticsData.openedLocation);
		}
	}
}

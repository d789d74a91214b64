/*
 * Handles level-completion rewards for the line event. When an active part exists and CurrentLevel
 * is below its highest reward level, it forwards the rewards to the base logic, advances
 * CurrentLevel by one and reports progress. It then grants the part's reward if the new level is a
 * key level.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace LineEvent
{
[NodeGroup("Line")]
[Serializable]
	public class LineMatch3TaskLogic : Match3TaskLogicEventPart
	{
		protected LineEventItem m_LineEventItem;

		public override void OnInit()
		{
			m_LineEventItem = (LineEventItem) EventItem;
		}

		public override void SendRewardsBeforeConvert( List<Match3Level.LevelReward> rewards )
		{
			LineEventPart part = m_LineEventItem.GetActivePart();
			if (part == null)
			{
				return;
			}

			// For example, with pack levels 3, 6 and 9 and CurrentLevel 5, the level becomes 6 and
			// that pack is used; at 9 nothing is sent or advanced.
			if (part.Reward.ChildPacks.Max(x => x.Level) > m_LineEventItem.CurrentLevel)
			{
				base.SendRewardsBeforeConvert(rewards);
				m_LineEventItem.CurrentLevel += 1;

				if (MonoSingleton<AnalyticsController>.HasInstance)
				{
					MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.parrotProgressData.SetData( EventItem.GetSecondsLeft(), "white", m_LineEventItem.CurrentLevel );
					MonoSingleton<AnalyticsController>.Instance.ParrotProgress();
				}
			}
			else
			{
				return;
			}

			if (part.Reward.ChildPacks.Find(x => x.Level.Equals(m_LineEventItem.CurrentLevel)) != null)
			{
				MonoSingleton<HUDController>.Instance.UnsubscribeIsInfiniteLivesChange();
				part.UseReward();
			}
		}
	}
}

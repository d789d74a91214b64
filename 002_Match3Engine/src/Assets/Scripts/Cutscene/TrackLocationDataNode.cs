/*
 * Instant cutscene action that sends a location analytics event with the current chapter id and an
 * action string mapped from actionName, then finishes.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Analytics")]
    public class TrackLocationDataNode : ActionNode
    {
        public AnalyticsActionConstants actionName;

        // override start when node will run
        public override void Start()
        {
            base.Start();

            TrackLocationData trackLocationData = new TrackLocationData(MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.CurrentChaperId,
                GetActionValue());
            MonoSingleton<AnalyticsController>.Instance.TrackLocation(trackLocationData);
			
			Finish();
		}

        /// <summary>
        /// Only the opened and restored constants have a string; any other value yields null, and
        /// that null is passed into TrackLocationData.
        /// </summary>
        private string GetActionValue()
        {
            switch (actionName)
            {
                case AnalyticsActionConstants.LOCATION_ACTION_OPENED:
                    return "opened";
                case AnalyticsActionConstants.LOCATION_ACTION_RESTORED:
                    return "restored";
            }
            return null;
        }
    }
}

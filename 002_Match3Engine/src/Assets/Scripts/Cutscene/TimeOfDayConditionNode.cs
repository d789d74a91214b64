/*
 * Condition that is true while DateTimeUtils reports that the current time falls within the
 * configured timeOfDay.
 */
using System;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Other")]
    public class TimeOfDayConditionNode : ConditionNode
    {
        public TimeOfDay timeOfDay;

        public override void Update()
        {
            this._state = DateTimeUtils.IsTimeOfDay(this.timeOfDay);
        }
    }
}

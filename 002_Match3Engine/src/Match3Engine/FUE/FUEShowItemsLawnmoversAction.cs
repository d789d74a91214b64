/*
 * Highlights lawnmowers: the step data rebuilds its position list from every board slot whose chip
 * is a Lawnmower and returns it through the base GetPositions, while the action only exposes that
 * data.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsLawnmoversAction : FUEShowItemsAction
    {
        [UnityEngine.SerializeField]
        protected FUESearchLawnmoverStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }

    [Serializable]
    public class FUESearchLawnmoverStepData : FUESearchStepData
    {
        public override List<UnityEngine.Vector2> GetPositions()
        {
            // Cleared first so repeated calls never keep positions from earlier lookups.
            positions.Clear();
            var lawnmovers = FieldAssistant.main.allSlots.FindAll(x => x.GetChip() is Lawnmower);

            for (int i = 0; i < lawnmovers.Count; i++)
            {
                positions.Add(lawnmovers[i].transform.position);
            }

            return base.GetPositions();
        }
    }
}

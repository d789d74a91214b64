/*
 * Marker step driven by FUESearchByChipStepData, which it hands to the base class through
 * GetActionData.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")] //To visual script [NodeGroup]
    public class FUEShowItemsChipsAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchByChipStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return this.data;
        }
    }
}

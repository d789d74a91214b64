/*
 * Each call refills the inherited position list with the world positions of every chip whose id
 * equals idChip, then defers to the base method. An id with no chips leaves the list empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchByChipStepData : FUESearchStepData
    {
        public int idChip;

        public override List<Vector2> GetPositions()
        {
            positions.Clear();
            var chips = FieldAssistant.main.allChips.FindAll(x => x.id == idChip);
            for (int i = 0; i < chips.Count; i++)
                positions.Add(chips[i].transform.position);
            return base.GetPositions();
        }
    }
}

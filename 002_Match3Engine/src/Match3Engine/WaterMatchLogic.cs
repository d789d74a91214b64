/*
 * Spreads water through a match: if any matched chip sits on a water slot, every matched slot with
 * a chip, no water and no jelly gets a new WaterSlot. The borders of each matched slot and its
 * neighbours are then refreshed, and targetSlot and water are working fields overwritten per chip.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace Match3Engine
{
    public class WaterMatchLogic : MatchLogic
    {
        private Slot targetSlot;
        private WaterSlot water;
        private System.Predicate<Slot> spawnCondition;

        public WaterMatchLogic()
        {
            spawnCondition = delegate(Slot s)
            {
                // Unlike the explosion rule, a slot needs a chip to receive water here.
                return s.IsFreeWithChip && s.GetWater() == null && s.GetJelly() == null;
            };
        }

        public override void ProcessLogic(List<Chip> chips)
        {
            foreach (var item in chips)
            {
                this.targetSlot = item.parentSlot.slot;
                // One water slot in the match is enough; the break makes spreading run once per
                // match.
                if (this.targetSlot.GetWater() != null)
                {
                    SpawnWater(chips);
                    break;
                }
            }
        }

        private void SpawnWater(List<Chip> chips)
        {
            foreach (var item in chips)
            {
                this.targetSlot = item.parentSlot.slot;
                if (this.targetSlot != null && spawnCondition.Invoke(this.targetSlot))
                {
                    this.water = ContentAssistant.main.GetItem<WaterSlot>("WaterSlot");
                    this.water.transform.position = this.targetSlot.transform.position;
                    this.water.slot = this.targetSlot;
                    this.water.name = "WaterSlot" + "_" + targetSlot.X + "x" + targetSlot.Y;
                    this.water.transform.parent = this.targetSlot.transform;
                    this.water.OnSessionCreate();
                    this.targetSlot.SetWater(water);
                }
            }
            UpdateWater(chips);
        }

        private void UpdateWater(List<Chip> chips)
        {
            foreach (var item in chips)
            {
                this.targetSlot = item.parentSlot.slot;
                WaterSlot water = this.targetSlot.GetWater();
                if (this.targetSlot != null && water != null)
                {
                    water.UpdateBorder();
                }
                // Neighbours found through Utils.DirMap also refresh their borders, so water next
                // to the new water redraws as well.
                foreach (var dir in Utils.DirMap)
                {
                    int[] dirArr = dir.Value;
                    Slot targetSlot = FieldAssistant.main.GetSlot(item.parentSlot.slot.x + dirArr[0], item.parentSlot.slot.y + dirArr[1]);
                    if (targetSlot != null)
                    {
                        WaterSlot water2 = targetSlot.GetWater();
                        if(water2 != null)
                        {
                            water2.UpdateBorder();
                        }
                    }
                }
            }
        }
    }
}

/*
 * Spreads water through explosions that touch water. For bombs it checks the blast centre and
 * fills every qualifying slot in the blast map. For rainbows it fills all target slots when any
 * condition slot has water. For line exploders it marks the exploder plagued on a water slot and
 * lets a plagued exploder leave water on each qualifying slot it reaches. After placing water,
 * borders are refreshed on the affected slots and their neighbours, and fields such as targetSlot,
 * expX and expY are working state overwritten by each call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Match3Engine
{
    public class WaterExplodeLogic : ExplodeLogic
    {
        // шкала приоретна при конкуренции логик
        private int priority;
        private Slot targetSlot;
        private WaterSlot water;
        private int expX;
        private int expY;
        private System.Predicate<Slot> spawnCondition;
        private System.Predicate<ILineExploder> linePlagueCondition;

        public WaterExplodeLogic()
            :base()
        {
            spawnCondition = delegate (Slot s)
            {
                // Water may go on a free slot with or without a chip, but never over existing
                // water or jelly.
                return (s.IsFreeWithoutChip || s.IsFreeWithChip) && s.GetWater() == null && s.GetJelly() == null;
            };
        }

        public override int Priority { get { return priority; } }

        /// <summary>
        /// At setup an exploder starting on water is plagued whether or not that slot is free,
        /// unlike the per-step check below.
        /// </summary>
        public override void SetupLineExplodeLogic(ILineExploder exploder)
        {
            if (exploder.TargetSlot == null)
            {
                return;
            }
            if (CanLineExploderGetPlaguedOnStart(exploder))
            {
                exploder.Plague = true;
            }
        }

        public override void ProcessBombLogic(int[,] explosionMap, int explosionX, int explosionY)
        {
            this.targetSlot = null;
            this.expX = explosionX;
            this.expY = explosionY;
            targetSlot = FieldAssistant.main.GetSlot(expX, expY);
            if (targetSlot.GetWater() != null)
            {
                SpawnWaterOnMap(explosionMap);
            }
        }

        public override void ProcessRainbowLogic(List<Slot> conditionSlots, List<Slot> targetSlots)
        {
            var targetWatter = conditionSlots.Find(x => x.GetWater() != null);
            if (targetWatter == null)
            {
                return;
            }

            foreach (var targetSlot in targetSlots)
            {
                if (targetSlot != null && this.spawnCondition.Invoke(targetSlot))
                {
                    SpawnWater(targetSlot);
                }
            }

            foreach (var item in targetSlots)
            {
                if(item == null)
                    continue;
                if (item.GetWater() != null)
                {
                    item.GetWater().UpdateBorder();
                }
                UpdateNearSlots(item);
            }
        }

        public override void ProcessLineExplodeLogic(ILineExploder exploder)
        {
            if (exploder.TargetSlot == null)
            {
                return;
            }
            // Reaching a free water slot plagues a clean exploder; an exploder already plagued
            // instead spreads water into the slot, so water is left on the free slots after the
            // one where it was picked up.
            if (CanLineExploderGetPlagued(exploder))
            {
                exploder.Plague = true;
            }
            else if (exploder.Plague && this.spawnCondition.Invoke(exploder.TargetSlot))
            {
                SpawnWater(exploder.TargetSlot);
                exploder.TargetSlot.GetWater().UpdateBorder();
                UpdateNearSlots(exploder.TargetSlot);
            }
        }

        private void SpawnWaterOnMap(int[,] explosionMap)
        {
            targetSlot = null;

            // Each row of explosionMap is an offset pair relative to the blast centre: with the
            // centre at (3,4), row {1,0} targets slot (4,4).
            for (int i = 0; i < explosionMap.GetLength(0); i++)
            {
                targetSlot = FieldAssistant.main.GetSlot(expX + explosionMap[i, 0], expY + explosionMap[i, 1]);
                if (targetSlot != null && spawnCondition.Invoke(targetSlot))
                {
                    SpawnWater(targetSlot);
                }
            }

            // A second pass refreshes borders only after every new water cell in the blast exists,
            // so each border update sees all of its new neighbours.
            for (int i = 0; i < explosionMap.GetLength(0); i++)
            {
                targetSlot = FieldAssistant.main.GetSlot(expX + explosionMap[i, 0], expY + explosionMap[i, 1]);
                if (targetSlot == null)
                {
                    continue;
                }

                if (targetSlot.GetWater() != null)
                {
                    targetSlot.GetWater().UpdateBorder();
                }
                UpdateNearSlots(targetSlot);
            }

        }

        /// <summary>
        /// Takes a WaterSlot from ContentAssistant, parents it under the slot at the slot's
        /// position, names it by coordinates and registers it on the slot.
        /// </summary>
        private void SpawnWater(Slot slot)
        {
            this.water = ContentAssistant.main.GetItem<WaterSlot>("WaterSlot");
            this.water.transform.position = slot.transform.position;
            this.water.slot = slot;
            this.water.name = "WaterSlot" + "_" + slot.X + "x" + slot.Y;
            this.water.transform.parent = slot.transform;
            this.water.OnSessionCreate();
            slot.SetWater(water);
        }

        private void UpdateNearSlots(Slot slot)
        {
            // Utils.DirMap supplies neighbour offsets, and each neighbour that has water refreshes
            // its border so it reflects the changed slot.
            foreach (var dir in Utils.DirMap)
            {
                int[] dirArr = dir.Value;
                Slot targetSlot = FieldAssistant.main.GetSlot(slot.x + dirArr[0], slot.y + dirArr[1]);
                if (targetSlot != null)
                {
                    WaterSlot water = targetSlot.GetWater();
                    if (water != null)
                    {
                        water.UpdateBorder();
                    }
                }
            }
        }
        
        private bool CanLineExploderGetPlagued(ILineExploder lineExpl)
        {
            return (lineExpl.TargetSlot.IsFreeWithChip || lineExpl.TargetSlot.IsFreeWithoutChip) && !lineExpl.Plague && lineExpl.TargetSlot.GetWater() != null;
        }

        private bool CanLineExploderGetPlaguedOnStart(ILineExploder lineExpl)
        {
            return  !lineExpl.Plague && lineExpl.TargetSlot.GetWater() != null;
        }
    }
}

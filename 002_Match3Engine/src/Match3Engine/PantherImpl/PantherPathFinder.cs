/*
 * Builds a panther path by following the direction stored in each slot's PantherPathAbility,
 * starting from start, which is not itself added. The walk stops at a missing neighbour, a slot
 * that fails OpenPointPath, a slot without the ability, or a Side.Null direction. path is cleared
 * first, so it comes back empty when start has no ability.
 */
using System.Collections.Generic;
using UnityEngine;
using Match3Engine.Abilities;

namespace Match3Engine.PantherImpl
{
    public class PantherPathFinder : MonoBehaviour, Utility.Navigation.IPathFinder<Slot>
    {
        public bool PathPoint(Slot slot)
        {
            return slot != null && slot.GetAbility<PantherPathAbility>() != null;
        }

        public void GetPath(Slot start, Slot finish, ref List<Slot> path)
        {
            path.Clear();

            if (PathPoint(start))
            {
                Slot tempSlot = start;

                var apTemp = tempSlot.GetAbility<PantherPathAbility>();

                bool brk = (apTemp.Direction == Side.Null);

                while (!brk)
                {
                    tempSlot = tempSlot[apTemp.Direction];

                    if (tempSlot != null && OpenPointPath(tempSlot))
                    {
                        path.Add(tempSlot);
                        apTemp = tempSlot.GetAbility<PantherPathAbility>();
                        brk = (apTemp == null || apTemp.Direction == Side.Null);
                    }
                    else
                    {
                        brk = !brk;
                    }
                }
            }
        }

        private bool OpenPointPath(Slot slot)
        {
            // A slot is open when it is not locked and has no block. Its chip must be absent,
            // being destroyed or an activated SwapRocket, and the slot must either be a target or
            // not be swap-locked.
            return !slot.locked 
                   && slot.GetBlock() == null 
                   && (slot.GetChip() == null || (slot.GetChip() != null && slot.GetChip().destroing) ||
                       (slot.GetChip() as SwapRocket) != null && (slot.GetChip() as SwapRocket).Activated)
                   && (slot.GetAbility<PantherTargetAbility>() != null || !slot.LockSwap);
        }
    }
}

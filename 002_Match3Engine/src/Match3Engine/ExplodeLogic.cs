/*
 * Base for explosion rules whose hooks do nothing unless a subclass overrides them. Each subclass
 * supplies a Priority, and CompareTo orders instances by it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    public abstract class ExplodeLogic : IExplodeLogic
    {
        public abstract int Priority { get; }

        public virtual void SetupLineExplodeLogic(ILineExploder exploder)
        {
        }

        public virtual void ProcessBombLogic(int[,] explosionMap, int explosionX, int explosionY)
        {
        }

        public virtual void ProcessRainbowLogic(List<Slot> conditionSlots, List<Slot> targetSlots)
        {
        }

        public virtual void ProcessLineExplodeLogic(ILineExploder exploder)
        {
        }

        public int CompareTo(IExplodeLogic other)
        {
            // Lower priority sorts first: priorities 1 and 3 give -1, and equal priorities give 0.
            return Priority != other.Priority
                ? Priority <= other.Priority ? -1 : 1
                : 0;
        }
    }
}

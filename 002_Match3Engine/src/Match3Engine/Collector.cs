/*
 * Sits slightly below its slot on Initialize and reports that slot's chip as its own.
 */
using UnityEngine;

namespace Match3Engine
{
    public class Collector : Immovable 
    {
        public Slot slot;

        public override void Initialize()
        {
            transform.localPosition = new Vector3(0, -0.56f, 0);
        }
        public override Chip GetChip()
        {
            return slot.GetChip();
        }
    }
}

/*
 * Wraps a board slot and remembers its last known position, screen point and collider. Each getter
 * refreshes from the live slot when it still exists. Otherwise it returns the value cached at the
 * last successful read, which is zero before any read.
 */
using UnityEngine;

namespace Match3Engine
{
    public class SceneSlot
    {
        private Slot slot;
        private Vector3 slotWorldPosition;
        private Vector3 slotPosition;
        private Collider2D collider;

        public SceneSlot(Slot _slot)
        {
            slot = _slot;
        }

        public SceneSlot()
        {
        }

        /// <summary>
        /// Setting a new slot makes the next Collider read fetch that slot's own collider.
        /// </summary>
        public Slot Slot
        {
            get { return slot; }
            set { slot = value; }
        }

        /// <summary>
        /// Despite its name, this returns the screen-space point from FieldCamera, not a world
        /// position.
        /// </summary>
        public Vector3 SlotWorldPosition
        {
            get
            {
                if (slot)
                    slotWorldPosition = FieldCamera.WorldToScreenPoint(slot.transform.position);
                return slotWorldPosition;
            }
        }

        public Vector3 SlotPosition
        {
            get
            {
                if (slot)
                    slotPosition = slot.transform.position;
                return slotPosition;
            }
        }

        public Collider2D Collider
        {
            get
            {
                // The collider is looked up once and reused while it exists and belongs to the current slot.
                if (slot && (!collider || collider.gameObject != slot.gameObject))
                    collider = slot.GetComponent<Collider2D>();
                return collider;
            }
        }
    }
}

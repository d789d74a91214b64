/*
 * Base class for steps built around two neighbouring board slots. InitSlots must run before the
 * other helpers. It finds the centre, near and allowed slots by the grid coordinates in data and
 * wraps them in SceneSlot, which the collider, midpoint and arrow helpers then read.
 */
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;

namespace Match3Engine.FUE
{
    public abstract class FUEBaseSlotAction : FUEAction
    {
        [SerializeField]
        protected FUESlotStepData data;

        protected SceneSlot centerSlot;
        protected SceneSlot nearSlot;
        protected List<SceneSlot> availSlots;

        protected virtual Slot FindSlot(Vector2 position)
        {
            // Compares x and y exactly, and List.Find returns null when no slot sits at that
            // position.
            return FieldAssistant.main.allSlots.Find(slot => slot.x == position.x && slot.y == position.y);
        }

        protected virtual void InitSlots()
        {
            var centerSlot = FindSlot(data.centerSlot);
            var nearSlot = FindSlot(data.nearSlot);

            this.centerSlot = new SceneSlot(centerSlot);
            this.nearSlot = new SceneSlot(nearSlot);

            availSlots = new List<SceneSlot>();
            // Missing allowed slots are skipped, while the centre and near slots are wrapped even
            // when their lookup found nothing.
            for (var i = 0; i < data.availSlots.Count; i++)
            {
                var availSlot = FindSlot(data.availSlots[i]);
                if (!availSlot)
                    continue;

                var concreteAvailSlot = new SceneSlot(availSlot);
                availSlots.Add(concreteAvailSlot);
            }
        }

        protected virtual void SetAvailColliders(bool state)
        {
            for (var i = 0; i < availSlots.Count; i++)
                availSlots[i].Collider.enabled = state;
        }

        /// <summary>
        /// Returns the midpoint of the two slot transforms; for example, slots at (0,0) and (1,0)
        /// give (0.5,0).
        /// </summary>
        protected virtual Vector3 GetCenterOfSwap()
        {
            return (centerSlot.SlotPosition + nearSlot.SlotPosition) / 2f;
        }

        protected virtual Vector3 GetArrowRotation()
        {
            // Returns a 90 degree z rotation when either slot is missing or the two lie in
            // different rows, and no rotation when they share a row.
            if (!centerSlot.Slot || !nearSlot.Slot)
                return new Vector3(0, 0, 90);
            return centerSlot.Slot.y != nearSlot.Slot.y ? new Vector3(0f, 0f, 90f) : Vector3.zero;
        }

    }
}

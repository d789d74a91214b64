/*
 * Grid coordinates, matched by x and y, of the centre slot, its neighbour, and the slots whose
 * colliders the step may enable.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESlotStepData : FUEWithAdditionalItemsStepData
    {
        public Vector2 centerSlot;
        public Vector2 nearSlot;
        public List<Vector2> availSlots;
    }
}

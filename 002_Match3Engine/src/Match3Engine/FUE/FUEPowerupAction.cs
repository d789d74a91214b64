/*
 * Base class for powerup steps that track a centre slot and a near slot. The swap centre is the
 * midpoint of their transforms.
 */
using Match3Engine;
using UnityEngine;

namespace Match3Engine.FUE
{
    public abstract class FUEPowerupAction : FUEAction
    {
        protected SceneSlot centerSlot;
        protected SceneSlot nearSlot;
        
        protected virtual Vector3 GetCenterOfSwap() => (centerSlot.SlotPosition + nearSlot.SlotPosition) / 2f;

    }
}

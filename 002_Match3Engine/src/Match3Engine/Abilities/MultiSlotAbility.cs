/*
 * Base class for board abilities whose anchor slot also claims neighbouring slots. Initialize
 * stores the level and finds the anchor slot from X/Y. Then, for each direction listed for the
 * LeftTop tile border, it puts a MultiSlotPart that points back to this ability on every neighbour
 * that exists. RemoveAbility detaches the ability and those parts together. A match next to it
 * calls Attack and an explosion calls SuperAttack, both empty here for subclasses to fill. Clicks
 * go to the visitor's MultiSlotAbility overload, while moves, presses and swaps are refused.
 */
using System.Collections.Generic;
using Core.InputModule.Handlers;
using Match3Engine.Core;
using UnityEngine;

namespace Match3Engine.Abilities
{
    public class MultiSlotAbility : Core.Ability.Ability
    {
        public int level;
        public ArtRootGroup skinRenderer;

        /// <summary>
        /// Copied from SessionAssistant.EventCount each time the ability is focused.
        /// </summary>
        protected int eventCountBorn;
        protected bool processing;
        protected bool onAttack;
        protected Slot slot;

        /// <summary>
        /// Only neighbours that received a part. RemoveAbility walks this list.
        /// </summary>
        protected List<Slot> additionalSlots = new List<Slot>();

        public virtual Vector3 CrushEffectPosition
        {
            // Half a tile left and up from the anchor; the hammer handler uses the same offset.
            get { return transform.position + new Vector3(-0.5f, 0.5f, 0); }
        }

        public virtual void Initialize(int level)
        {
            this.level = level;
            slot = FieldAssistant.main.GetSlot(X, Y);

            int[] leftTop = Utils.GroundBorderNears[Utils.TileBorder.LeftTop];
            for (int i = 0; i < leftTop.Length; i++)
            {
                int[] dirOffset = Utils.DirMap[leftTop[i]];
                // GetSlot can return null at the field edge. Those directions get no part and are
                // left out of additionalSlots.
                Slot nearSlot = FieldAssistant.main.GetSlot(slot.x + dirOffset[0], slot.y + dirOffset[1]);
                if (nearSlot != null)
                {
                    additionalSlots.Add(nearSlot);
                    MultiSlotPart part = ContentAssistant.main.GetItem<MultiSlotPart>("MultiSlotPart");
                    part.Initialize(this);
                    nearSlot.AddAbility(part);
                }
            }
        }

        public virtual void Attack()
        {
        }

        public virtual void SuperAttack()
        {
        }

        protected virtual void RemoveAbility()
        {
            // The anchor's own root drops this ability before the neighbour parts are removed.
            GetRoot().RemoveAbility(this);

            for (int i = 0; i < additionalSlots.Count; i++)
            {
                MultiSlotPart part = additionalSlots[i].GetAbility<MultiSlotPart>();
                // A neighbour whose part is already gone is skipped.
                if (part != null)
                {
                    additionalSlots[i].RemoveAbility(part);
                }
            }
        }

        #region Ability implementation
        public override int GetLayer()
        {
            return skinRenderer.GetOrderLayer();
        }

        public override bool OnClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnExplode()
        {
            SuperAttack();
            return true;
        }

        public override bool OnExplode(Core.Ability.IAbility exploder)
        {
            var exploderRocket = exploder as SwapRocket;
            if (exploderRocket != null)
            {
                // A rocket that hits this ability is stopped with a fade before the super attack
                // runs.
                exploderRocket.ForceStopWithFade();
            }

            SuperAttack();
            return true;
        }

        public override void OnFocused()
        {
            eventCountBorn = SessionAssistant.Instance.EventCount;
        }

        public override bool OnMatch()
        {
            return false;
        }

        public override bool OnMatchNear(int nearId)
        {
            Attack();
            // Attacks on any neighbouring match but returns false, whatever Attack does.
            return false;
        }

        public override bool OnMove(IHandlerVisitor visitor, Vector3 position)
        {
            return false;
        }

        public override bool OnPressDown(IHandlerVisitor visitor)
        {
            return false;
        }

        public override bool OnPressUp(IHandlerVisitor visitor)
        {
            return false;
        }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            return false;
        }

        public override void OnUnfocused()
        {
        }

        public override void SetLayer(int layer)
        {
            // Draws two layers above the requested one. GetLayer reads the renderer back, so
            // SetLayer(n) followed by GetLayer gives n + 2.
            skinRenderer.SetOrderLayer(layer + 2);
        }
        #endregion

    }
}

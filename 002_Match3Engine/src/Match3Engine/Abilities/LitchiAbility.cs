/*
 * A stacked block that loses one level each time an explosion, a nearby match or a hammer attacks
 * it, but stops at level 1. Once there, ordinary attacks do nothing until FinalAttack lifts the
 * lock and takes the last level. Destroying it clears the block from the field grid, detaches the
 * ability and sends block-destroy listeners the former slot.
 */
using System;
using Match3Engine.Core.EventSystem;
using UnityEngine;
using Match3Engine.ObjectPool;
using UnityEngine.SocialPlatforms;

namespace Match3Engine.Abilities
{
    public class LitchiAbility : BlockAbility
    {
        public Action OnHammerBoosterAttack;

        public int Level { get { return _powerLevel; } }
        public override void Initialize(int level)
        {
            _powerLevel = level;
            SetSkin(_powerLevel - 1);
            if (_powerLevel == 1)
                _lockDestroy = true;
            FieldAssistant.main.CacheItem(this);
        }

        public override void Attack()
        {
            // Example: level 3 goes to 2, then to 1, which sets the lock; after that Attack
            // returns here until FinalAttack is called.
            if (LockDestroy)
                return;
            if (--_powerLevel == 1)
            {
                _lockDestroy = true;
            }
            if (_powerLevel <= 0)
                DoDestroyProcess();
            else
            {
                SetSkin(_powerLevel - 1);
            }
        }

        private void DoDestroyProcess()
        {
            // The slot is read before the ability is detached and destroyed, so the listeners
            // notified afterwards still receive it.
            Slot parentSlot = GetRoot() as Slot;
            // Zero in the field's blocks grid marks the cell as no longer holding a block.
            FieldAssistant.main.field.blocks[X, Y] = 0;
            GetRoot().RemoveAbility<LitchiAbility>(this);
            Destroy(gameObject);
            EventManager.Notify<IBlockDestroyEventHandler>(n => n.OnBlockDestroy(parentSlot));
        }

        public void FinalAttack()
        {
            _lockDestroy = false;
            Attack();
        }

        public bool HammerAttack()
        {
            // Attack lowers the level once unless it is locked, and the next line lowers it again;
            // when the result is 1 or less the hammer callback fires, and the method returns true
            // in every case.
            Attack();
            if (--_powerLevel <= 1)
            {
                EventHelper.SafeCall(OnHammerBoosterAttack);
            }
            return true;
        }

        public override bool OnClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnExplode()
        {
            Attack();
            return true;
        }

        public override void OnFocused()
        {
        }

        public override void OnUnfocused()
        {
        }

        public override bool OnMatch()
        {
            return true;
        }

        public override bool OnMatchNear(int nearId)
        {
            Attack();
            return true;
        }

        public override bool OnMove(global::Core.InputModule.Handlers.IHandlerVisitor visitor, UnityEngine.Vector3 position)
        {
            return true;
        }

        public override bool OnPressDown(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            return true;
        }

        public override bool OnPressUp(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            return true;
        }

        public override bool OnSwap(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }

    }
}

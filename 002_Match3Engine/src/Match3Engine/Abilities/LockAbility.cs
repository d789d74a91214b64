/*
 * A lock laid over a chip or slot with one or two power levels, each shown by its own sprite.
 * Explosions, matches on the locked item and, under a condition, neighbouring matches all go
 * through AttackLock. AttackLock plays a crush effect and sound and lowers the power, and at zero
 * it reports the lock type to the collection logic before removing and destroying the lock.
 * Nothing happens while the session is not playing. Initialize must be called with a valid power
 * before any attack so that the skin and lock type are set.
 */
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability;
using System;
using UnityEngine;
using Match3Engine.ObjectPool;

namespace Match3Engine.Abilities
{
    public class LockAbility : Ability
    {
        [SerializeField]
        private SpriteRenderer _skinRenderer;

        [SerializeField]
        private Animation _animationController;

        [SerializeField]
        private Sprite[] _powerSprites;
        [SerializeField]
        string alternativeCrushEffect;

        int _power;
        int _eventCountBorn;
        /// <summary>
        /// Fixed by Initialize from the starting power, so the collected item id names the original
        /// lock even after the lock has been weakened.
        /// </summary>
        Constants.ChipType _lockType;

        /// <summary>
        /// Highest power the sprites allow; Initialize rejects anything above it.
        /// </summary>
        public int MaxPower
        {
            get
            {
                return _powerSprites.Length;
            }
        }

        public Animation AnimationController { get { return _animationController; } }

        /// <summary>
        /// The power must be positive and have a sprite, and GetLockType then accepts only 1 or 2,
        /// so the power ends up as 1 or 2 even when more sprites exist.
        /// </summary>
        public void Initialize(int power)
        {
            if (power > 0)
            {
                if (power - 1 < _powerSprites.Length)
                {
                    _power = power;
                    _lockType = GetLockType(_power);
                    SetSkin(_power - 1);
                }
                else throw new ArgumentOutOfRangeException("Power must be < power sprites list.");
            }
            else throw new ArgumentOutOfRangeException("Power must be > 0!");
        }

        public override void OnFocused()
        {
        }

        public override void OnUnfocused()
        {
        }

        public override int GetLayer()
        {
            return _skinRenderer.sortingOrder;
        }

        public override void SetLayer(int layer)
        {
            _skinRenderer.sortingOrder = layer;
        }

        public override bool OnExplode()
        {
            return AttackLock();
        }

        public override bool OnMatch()
        {
            return AttackLock();
        }

        /// <summary>
        /// Neighbouring matches break the lock only when its root is not a Chip, or is a chip
        /// marked friable; the method returns true either way.
        /// </summary>
        public override bool OnMatchNear(int nearId)
        {
            Chip chip = GetRoot() as Chip;
            if (chip != null && chip.friable)
                AttackLock();
            else if (chip == null) AttackLock();
            return true;
        }

        public override bool OnPressDown(IHandlerVisitor visitor)
        {
            return true;
        }

        public override bool OnPressUp(IHandlerVisitor visitor)
        {
            return true;
        }

        public override bool OnClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }

        public override bool OnMove(IHandlerVisitor visitor, Vector3 position)
        {
            return true;
        }

        private void SetSkin(int power)
        {
            _skinRenderer.sprite = _powerSprites[power];
        }

        private bool AttackLock()
        {
            if (MonoSingleton<SessionAssistant>.Instance.IsPlaying)
            {
                if (!string.IsNullOrEmpty(alternativeCrushEffect))
                {
                    // The effect name is a format string filled with the power before this hit, so
                    // each stage of a two-level lock can use a different effect.
                    MonoSingleton<SessionAssistant>.Instance.Pool.Pop(string.Format(alternativeCrushEffect, _power),
                                                                         new AutoPushParticleEffect.Memento()
                                                                         {
                                                                             position = transform.position,
                                                                             rotation = Quaternion.identity
                                                                         });
                }
                else
                {
                    // Without a configured effect, the shared RopeCrush item is spawned instead.
                    ContentAssistant.main.GetItem("RopeCrush", transform.position);
                }
                AudioAssistant.Shot("RopeCrush");

                // Example: power 2 drops to 1 and shows sprite 0; the next hit drops it to 0 and
                // ends the lock.
                if (--_power <= 0)
                {
                    if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect((int)_lockType))
                    {
                        CollectItemData data = new CollectItemData()
                        {
                            id = (int)_lockType,
                            item = transform,
                            bornPos = transform.position,
                            simple = true
                        };
                        MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
                    }
                    GetRoot().RemoveAbility<LockAbility>(this);
                    Destroy(gameObject);
                }
                else SetSkin(_power - 1);
            }
            // Every path returns true, including the one taken when the session is not playing.
            return true;
        }

        private Constants.ChipType GetLockType(int level)
        {
            if (level == 1)
                return Constants.ChipType.OneLevelLock;
            else if (level == 2)
                return Constants.ChipType.TwoLevelLock;
            else throw new ArgumentOutOfRangeException("Lock type index must be 1 or 2");
        }
    }
}

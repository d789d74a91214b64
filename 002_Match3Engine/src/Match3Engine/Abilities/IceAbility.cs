/*
 * Ice layer on a board object: it keeps a power count, shows the sprite for that power, and loses
 * one power each time it is matched, exploded or hit by a nearby match while the session is
 * playing. Initialize must run first to set power and skin. AttackIce is the only place power
 * drops. At zero it detaches from its root and destroys its game object, and each hit during play
 * spawns an ice-crush particle from the session pool.
 */
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability;
using Match3Engine.ObjectPool;
using UnityEngine;
using Match3Engine;
using DG.Tweening;
using System;

namespace Match3Engine.Abilities
{
    public class IceAbility : Ability
    {
        #region Inspector

        /// <summary>
        /// Indexed by power minus one, so entry 0 is the skin for power 1.
        /// </summary>
        [SerializeField] private Sprite[] powerSprites;
        [SerializeField] private SpriteRenderer skinRenderer;

        #endregion

        #region Fields

        private int _power;
        private int _eventCountBorn;

        /// <summary>
        /// True while the tap reaction is running; OnTap ignores taps until the sequence completes
        /// and clears it.
        /// </summary>
        private bool _onTapEnabled;

        private Sequence _tapReaction;

        #endregion

        #region Properties

        public int Power
        {
            get { return _power; }
        }

        #endregion

        /// <summary>
        /// Rejects power below 1 or above the sprite count: with three sprites, power 3 uses sprite
        /// index 2 and power 4 throws.
        /// </summary>
        public void Initialize(int power)
        {
            if (power > 0)
            {
                if (power - 1 < powerSprites.Length)
                {
                    _power = power;
                    SetSkin(_power - 1);
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Power must be < power sprites list.");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Power must be > 0!");
            }
        }
        #region Unity

        #region Core
        /// <summary>
        /// Kills the tap sequence and any tweens whose target is this game object.
        /// </summary>
        private void OnDestroy()
        {
            _tapReaction.Kill();
            DOTween.Kill(gameObject);
        }

        #endregion

        #endregion

        #region Methods

        public int GetPower()
        {
            return _power;
        }

        #region Interfaces

        #region IFocusable

        public override void OnFocused()
        {
            // Records the session event count at the moment this ice gains focus.
            _eventCountBorn = SessionAssistant.Instance.EventCount;
        }

        public override void OnUnfocused()
        {
        }

        #endregion

        #region ILayer

        public override int GetLayer()
        {
            return skinRenderer.sortingOrder;
        }

        public override void SetLayer(int layer)
        {
            skinRenderer.sortingOrder = layer;
        }

        #endregion

        #region IHandler

        /// <summary>
        /// Only the click is forwarded to the visitor; this and each of the other input handlers
        /// return true.
        /// </summary>
        public override bool OnClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnPressDown(IHandlerVisitor visitor)
        {
            return true;
        }

        public override bool OnMove(IHandlerVisitor visitor, Vector3 position)
        {
            return true;
        }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            return true;
        }

        public override bool OnPressUp(IHandlerVisitor visitor)
        {
            return true;
        }

        /// <summary>
        /// Fades the skin to 65% alpha in 0.25 s, then back to opaque linearly over 2.5 s, 2.75 s
        /// in all.
        /// </summary>
        public void OnTap()
        {
            if (_onTapEnabled)
                return;

            _onTapEnabled = true;

            _tapReaction = DOTween.Sequence();
            Tween fadeSequence = skinRenderer.DOColor(new Color(1f, 1f, 1f, 0.65f), 0.25f);
            Tween colorRoute = skinRenderer.DOColor(new Color(1f, 1f, 1f, 1f), 2.5f).SetEase(Ease.Linear);

            _tapReaction.Append(fadeSequence);
            _tapReaction.Append(colorRoute);
            // Completion frees the guard so the next tap can start a new reaction.
            _tapReaction.OnComplete(() =>
            {
                _onTapEnabled = false;
                _tapReaction.Kill();
            });
            _tapReaction.Play();
        }
        #endregion

        #region IToolUse

        public override bool OnExplode()
        {
            AttackIce();
            return true;
        }

        #endregion

        #region IMatchable

        public override bool OnMatch()
        {
            AttackIce();
            return true;
        }

        /// <summary>
        /// Under a Chip root, a neighbouring match breaks the ice only if the chip is friable;
        /// under any other root it always breaks.
        /// </summary>
        public override bool OnMatchNear(int nearId)
        {
            Chip owner = GetRoot() as Chip;
            if (owner != null)
            {
                if (owner.friable)
                    AttackIce();
            }
            else
                AttackIce();

            return true;
        }

        private void AttackIce()
        {
            // Hits outside active play leave power, skin and effects untouched.
            if (SessionAssistant.Instance.IsPlaying)
            {
                --_power;

                if (_power <= 0)
                {
                    // Unity defers Destroy to the end of the frame, so transform.position is still
                    // readable for the particle below.
                    GetRoot().RemoveAbility<IceAbility>(this);
                    Destroy(gameObject);
                }
                else
                {
                    SetSkin(_power - 1);
                }

                SessionAssistant.Instance.Pool.Pop("IceCrush", new AutoPushParticleEffect.Memento {position = transform.position, rotation = Quaternion.identity});
            }
        }

        private void SetSkin(int power)
        {
            skinRenderer.sprite = powerSprites[power];
        }
        #endregion

        #endregion

        #endregion
    }
}

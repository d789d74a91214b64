/*
 * A bomb chip with a radius from 0 to 3. When destroyed it plays effects, runs an explosion, may
 * grant energy, notifies jelly handlers and removes itself from the board. Awake caches the bomb
 * in the field and records the session event count, and a destruction during that same event count
 * is cancelled. Matching keeps the session's matching counter raised for as long as the
 * destruction runs.
 */
using System.Collections;
using Core.InputModule.Handlers;
using Match3Engine.Core.EventSystem;
using Match3Engine.Extension;
using UnityEngine;

namespace Match3Engine
{
    public class Bomb : Chip, IDestroyHandler
    {
        [Header("BombChip")]
        [Range(0,3)]
        public int Radius;
        public int Energy = 2;

        public int CoinsValue = 1;
        public GameObject fuseParticle;

        /// <summary>
        /// Session event count when the bomb was created.
        /// </summary>
        int _birth;

        bool _matching = false;
        private Match3Engine.Explosions.IExplosion _explosion;

        protected override void Awake()
        {
            base.Awake();
            itemToDestroy = this;
            this._birth = SessionAssistant.Instance.EventCount;
            this._matching = false;
            FieldAssistant.main.CacheItem(this);
            AudioAssistant.Shot("CreateBomb");
            // Range only limits the inspector, so the clamp enforces 0–3 before the radius is used
            // as a map index.
            Radius = Mathf.Clamp(Radius,0,3);
            // Default explosion built from the clamped radius maps. SetExplosion may replace it
            // before destruction.
            _explosion = new Match3Engine.Explosions.MapExplosion(Constants.GetExplosionMap(Radius),Constants.GetImpulseMap(Radius));
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Lowers the session counter only if this bomb still holds it, for example when it is
            // destroyed in the middle of the routine.
            this.Matching(false);
            this.Animating(false);
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public void ShowFuse()
        {
            fuseParticle.SetActive(true);
        }

        public void HideFuse()
        {
            fuseParticle.SetActive(false);
        }
        
        protected override void DoFocused()
        {
            this.ShowFuse();
            this.animations.PlayIdleAnimation(animController, false);
            base.DoFocused();
        }

        protected override void DoUnocused()
        {
            this.HideFuse();
            animController.Stop();
            base.DoUnocused();
        }

        protected override void Start()
        {
            AnimationExtension.PlayAnimation(animController,"BoosterBorn");

            // Coins are collected when the bomb is spawned, not when it explodes.
            SessionAssistant.Instance.logic.CollectCoins(CoinsValue);

        }

        public void PlayBombIdle()
        {
            AnimationExtension.PlayAnimation(animController, "BombIdle", true);
        }

        public void SetExplosion(global::Match3Engine.Explosions.IExplosion explosion)
        {
            _explosion = explosion;
        }

        public void DestroyChipFunction(bool destroyOption = false, bool notify = true)
        {
            // destroyOption becomes the no-energy flag. A coroutine is used so that the explosion
            // can span frames.
            StartCoroutine(DestroyChipRoutine(destroyOption));
        }

        IEnumerator DestroyChipRoutine(bool destroyWithNoEnergy)
        {

            // A bomb cannot be destroyed by the event that created it. Example: a bomb spawned
            // while EventCount is 7 survives any attempt made at 7, and destroing is reset so a
            // later event can destroy it.
            if (_birth == SessionAssistant.Instance.EventCount)
            {
                this.destroing = false;
                yield break;
            }

            this.Matching(true);
            this.Animating(true);

            Animation anim = GetComponent<Animation>();
            animations.PlayDestroyAnimation(anim,false);

            // The crush effect plays only when an effect exists for this radius, and the sound
            // index is capped at 3.
            if (Radius < Constants.BombCrushEffects.Length)
            {
                DoCrushEffect();
            }
            AudioAssistant.Shot(Constants.BombCrushSounds[Mathf.Min(3,Radius)]);

            // A bomb outside a slot releases its flags and is destroyed with no explosion.
            if (parentSlot == null)
            {
                Debug.LogError("[Bomb.DestroyChipFunction] Bomb not in slot");
                this.Matching(false);
                this.Animating(false);
                this.destroing = false;
                Object.Destroy(this.gameObject);
                yield break;
            }

            // Energy, notification and cleanup wait until the explosion has finished.
            yield return _explosion.Do(this);


            if (!destroyWithNoEnergy)
            {
                SessionAssistant.Instance.logic.CollectEnergy(Energy,CoinsValue,transform,true);
            }

            Slot slot = parentSlot.slot;
            if (slot != null)
            {
                EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(slot));
            }

            this.Matching(false);
            this.Animating(false);
            this.ParentRemove();
            Object.Destroy(this.gameObject);
        }

        void DoCrushEffect()
        {
            SessionAssistant.Instance.Pool.Pop(Constants.BombCrushEffects[Radius],new global::Match3Engine.ObjectPool.AutoPushParticleEffect.Memento()
            {
                position = transform.position,
                rotation = Quaternion.identity
            });
        }

        /// <summary>
        /// Only a real change of state moves the session counter, so repeated calls never count
        /// twice.
        /// </summary>
        void Matching(bool value)
        {
            if (_matching != value)
            {
                _matching = value;

                this.matching = _matching;

                if (value)
                {
                    SessionAssistant.Instance.matching ++;
                }
                else
                {
                    SessionAssistant.Instance.matching --;
                }
            }
        }

        protected override bool DoClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            // Double dispatch: the visitor receives the Bomb overload.
            visitor.OnClick(this);
            return true;
        }
    }
}

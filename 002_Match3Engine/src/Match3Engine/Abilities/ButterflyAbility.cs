/*
 * Models a butterfly on the field with several levels: each hit from an explosion or a
 * neighbouring match lowers its level and changes its skin, and the last hit removes it and
 * destroys it. On that last hit it also sends item 1015 to the collection logic when the level
 * still needs it. Initialize must run first because it registers the object with FieldAssistant
 * and picks the starting skin, and OnDestroy undoes that registration. Clicks and swaps go to the
 * input visitor, and swaps are redirected to the slot at the butterfly's grid position.
 * DoTeleportAnimation scales the object in or out and returns how long that takes.
 */
using Core.InputModule.Handlers;
using Match3Engine.Core;
using Match3Engine.Core.Ability;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Match3Engine.ObjectPool;

namespace Match3Engine.Abilities
{
    public class ButterflyAbility : Ability
    {
        /// <summary>
        /// Base length of the teleport scale tween in seconds; DoTeleportAnimation divides it by
        /// the speed coefficient.
        /// </summary>
        public const float TP_IN_ANIM_TIME = 0.5f;
        public ButterflyBody body;

        [SerializeField]
        ArtRootComponent _artRoot;
        [SerializeField]
        SpriteRenderer _skinRenderer;

        [SerializeField]
        List<Sprite> _skinList;

        /// <summary>
        /// Hits left before removal; the skin shown is _skinList[_level - 1], with the index
        /// clamped to 0.
        /// </summary>
        int _level;
        Sequence _tpAnim;

        public void Initialize(int level)
        {
            FieldAssistant.main.CacheItem(this);
            _level = level;
            // Level 3 selects index 2, while level 0 or below still selects index 0 and never a
            // negative index.
            _skinRenderer.sprite = _skinList[Mathf.Max(0, _level - 1)];
            body.DoIdleAnim();
        }

        public override int GetLayer() { return _artRoot.GetOrderLayer(); }
        public override bool OnClick(IHandlerVisitor visitor) { visitor.OnClick(this); return true; }
        public override bool OnExplode() { Attack(); return true; }
        public override void OnFocused()
        {
        }
        public override bool OnMatch() { return true; }
        public override bool OnMatchNear(int nearId) { Attack(); return true; }
        public override bool OnMove(IHandlerVisitor visitor, Vector3 position) { return true; }
        public override bool OnPressDown(IHandlerVisitor visitor) { return true; }
        public override bool OnPressUp(IHandlerVisitor visitor) { return true; }
        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            // The swap is reported against the slot under the butterfly, not against the ability
            // itself.
            Slot targetSlot = FieldAssistant.main.GetSlot(X, Y);
            visitor.OnSwap(targetSlot, swapSide);
            return true;
        }

        public override void OnUnfocused()
        {
        }

        public override void SetLayer(int layer) {
            // The butterfly is drawn one order above the requested layer, and the body gets the
            // same raised value so its parts stay together.
            layer += 1;
            _artRoot.SetOrderLayer(layer);
            body.SetOrderLayers(layer);
        }

        public void TapReaction()
        {
            body.DoTapAnim();
        }

        /// <summary>
        /// Метод выполнения телепортации бабочки.
        /// </summary>
        /// <param name="tpIn"> В случае true - проигрываем анимацию телепортации в слот. В случае false - наоборот.</param>
        /// <param name="speedCoeficient"> Скорость анимации. Полное время = 0.5f/speedCoeficient. </param>
        public float DoTeleportAnimation(bool tpIn, float speedCoeficient = 1f, Action callBack = null)
        {
            _tpAnim = DOTween.Sequence();
            // Teleporting in grows the object to scale one with an overshooting OutBack ease, and
            // teleporting out shrinks it to zero with InBack; with speedCoeficient 2 the tween
            // lasts 0.25 s.
            _tpAnim.Append(transform.DOScale(tpIn ? Vector3.one : Vector3.zero, TP_IN_ANIM_TIME / speedCoeficient).SetEase(!tpIn ? Ease.InBack : Ease.OutBack));
            _tpAnim.OnPlay(() =>
            {
                // Resets the local position to the parent's origin when playback starts.
                transform.localPosition = Vector3.zero;
            });
            _tpAnim.OnComplete(() =>
            {
                EventHelper.SafeCall(callBack);
            });
            _tpAnim.Play();
            // Duration(true) includes loops, so callers can use the value to wait for the
            // animation to end.
            return _tpAnim.Duration(true);
        }

        public void Attack()
        {
            // Example: level 2 drops to 1, takes the else branch and shows skin index 0; level 1
            // drops to 0 and the butterfly is removed.
            _level--;
            if (_level <= 0)
            {
                // Removal and destruction happen whether or not item 1015 is collected.
                if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(1015))
                {
                    CollectItemData data = new CollectItemData()
                    {
                        id = 1015,
                        item = body.transform,
                        bornPos = transform.position,
                        advanced = true,
                        endScale = .5f,
                        speed = 0.25f
                    };
                    MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
                    body.DoCollectAnim();
                }
                GetRoot().RemoveAbility<ButterflyAbility>(this);
                Destroy(gameObject);
            }
            else
            {
                var effect =  MonoSingleton<SessionAssistant>.Instance.Pool.Pop<AutoPushParticleEffect>("Butterfly_Dead_effect", new AutoPushParticleEffect.Memento()
                {
                    position = transform.position,
                    rotation = Quaternion.identity
                });
                SetCrushEffectState(effect.transform);
                _skinRenderer.sprite = _skinList[Mathf.Max(0, _level - 1)];
            }
        }

        private void SetCrushEffectState(Transform effectRoot)
        {
            // Child 0 of the effect is never touched, and of the other children only the one whose
            // index equals the new level stays active; with _level 2 and four children, children 1
            // and 3 are hidden and child 2 is shown.
            for (int i = 1; i < effectRoot.childCount; i++)
            {
                if (i != _level)
                {
                    effectRoot.GetChild(i).gameObject.SetActive(false);
                }
            }
                effectRoot.GetChild(_level).gameObject.SetActive(true);
        }

        private void OnDestroy()
        {
            _tpAnim.Kill();
            FieldAssistant.main.RemoveCachedItem(this);
        }
    }
}

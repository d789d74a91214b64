/*
 * Gives a field cell a multi-hit block that loses one power level each time a neighbouring match
 * or an explosion hits it. Attack is the single damage path used by OnMatchNear and OnExplode.
 * Each hit spawns a pooled crush effect and shows the skin for the remaining level. When the level
 * runs out, the block reports a collectable item if the level goal asks for id 27, clears its cell
 * in the field's block grid, detaches from its root and destroys itself. Input callbacks either do
 * nothing or pass the block to the handler visitor.
 */
namespace Match3Engine.Abilities
{
    using Extension;
    using ObjectPool;
    using DG.Tweening;
    using UnityEngine;
    using global::Core.InputModule.Handlers;

    public class BlockAbility : Core.Ability.Ability
    {
        public int _color = -1;
        public Chip chipContent;
        public BlockType blockType;
        public bool simpleCollect;

        [SerializeField]
        protected SpriteRenderer _skinRenderer;

        [SerializeField]
        protected Sprite[] _skinList;

        [SerializeField]
        protected Animation _animationController;

        /// <summary>
        /// Kept in a field so that OnDestroy can kill a bounce that is still running when the block
        /// is removed.
        /// </summary>
        protected Sequence _tapReaction;

        /// <summary>
        /// Remaining hits. The visible skin and the active child of the crush effect are both
        /// indexed by _powerLevel - 1.
        /// </summary>
        [SerializeField]
        protected int _powerLevel;

        protected int _blockId;

        /// <summary>
        /// Re-entry guard for Attack. It stays true while one hit is being processed, so a nested
        /// Attack call made during that hit is ignored.
        /// </summary>
        protected bool _processing;

        [SerializeField]
        protected float scaleDiff = 0.03f;

        /// <summary>
        /// Zero means the resting scale has not been captured yet. The first TapReaction stores
        /// transform.localScale here, so later bounces always return to that size.
        /// </summary>
        protected Vector3 myScale = Vector3.zero;
        protected bool onTapEnabled;

        [SerializeField]
        protected string alternativeCrushEffect;

        /// <summary>
        /// A power value is applied only if it has a matching skin, that is 1..skinList.Length. For
        /// example, with 3 skins, power 4 or 0 is ignored, and the serialized _powerLevel and
        /// current sprite stay as they are.
        /// </summary>
        public virtual void Initialize(int power)
        {
            _processing = false;
            if (0 < power && power - 1 < _skinList.Length)
            {
                _powerLevel = power;
                SetSkin(_powerLevel - 1);
            }
            // Fixed item id checked against the level's collect goals when this block is
            // destroyed.
            _blockId = 27;
            // Registers with the field's item cache. OnDestroy removes the entry again.
            FieldAssistant.main.CacheItem(this);
        }

        public virtual int GetPowerLevel()
        {
            return _powerLevel;
        }

        public override void OnFocused()
        {
            if (chipContent != null)
                chipContent.OnUnfocused();
        }

        public override void OnUnfocused()
        {
            if (chipContent != null)
                chipContent.OnFocused();
        }

        public override int GetLayer()
        {
            return _skinRenderer.sortingOrder;
        }

        /// <summary>
        /// The skin is drawn two sorting orders above the requested layer, so GetLayer returns
        /// layer + 2 rather than the value passed in.
        /// </summary>
        public override void SetLayer(int layer)
        {
            _skinRenderer.sortingOrder = layer + 2;
        }

        public override bool OnMatch()
        {
            return true;
        }

        /// <summary>
        /// Any neighbouring match costs one level, whatever nearId is. StoneAbility narrows this
        /// rule.
        /// </summary>
        public override bool OnMatchNear(int nearId)
        {
            Attack();
            return true;
        }

        public override bool OnExplode()
        {
            Attack();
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

        public virtual void Attack()
        {
            // Hits are ignored outside an active session and while another hit is still being
            // processed.
            if (MonoSingleton<SessionAssistant>.Instance.IsPlaying && !_processing)
            {
                _processing = !_processing;

                AudioAssistant.Shot("BlockCrush");

                if (!string.IsNullOrEmpty(alternativeCrushEffect))
                {
                    MonoSingleton<SessionAssistant>.Instance.Pool.Pop(alternativeCrushEffect,
                        new AutoPushParticleEffect.Memento { position = transform.position, rotation = Quaternion.identity });
                }
                else
                {
                    // The effect prefab is chosen by block type, so the pool must hold a group
                    // named "BlockCrush_" followed by the blockType name.
                    var effect = MonoSingleton<SessionAssistant>.Instance.Pool.Pop<AutoPushParticleEffect>(
                        string.Format("BlockCrush_{0}", blockType),
                        new AutoPushParticleEffect.Memento { position = transform.position, rotation = Quaternion.identity });
                    // Runs before the decrement below, so the effect shows the level being broken,
                    // not the level that remains.
                    SetCrushEffectState(effect.transform);
                }

                // Pre-decrement: a block at power 1 reaches 0 on this hit and is removed. At power
                // 3 it drops to 2 and shows skin index 1.
                if (--_powerLevel <= 0)
                {
                    if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(_blockId))
                    {
                        var collectData = new CollectItemData
                        {
                            id = _blockId,
                            item = transform,
                            bornPos = transform.position,
                            simple = true
                        };
                        MonoSingleton<SessionAssistant>.Instance.logic.Collect(collectData);
                    }

                    var field = FieldAssistant.main.field;
                    // Zero marks the cell as free of blocks in the field grid.
                    field.blocks[X, Y] = 0;

                    // Detaches from the root before destruction so the root no longer routes
                    // events to this ability.
                    GetRoot().RemoveAbility<BlockAbility>(this);
                    Destroy(gameObject);
                }
                else
                {
                    _animationController.PlayAnimation("BlockCrush", false, 1f);
                    SetSkin(_powerLevel - 1);
                }
                // Only reached after a hit finishes synchronously, so the next Attack call is
                // accepted again.
                _processing = !_processing;
            }
        }

        public virtual void SetSkin(int skin)
        {
            // Out-of-range indices are clamped, so a skin of -1 shows the first sprite and an
            // oversized index shows the last.
            _skinRenderer.sprite = _skinList[Mathf.Clamp(skin, 0, _skinList.Length - 1)];
        }

        protected virtual void OnDestroy()
        {
            FieldAssistant.main.RemoveCachedItem(this);
            // Kill(true) completes the sequence, so the transform is set to the end scale of the
            // bounce before it is killed.
            _tapReaction.Kill(true);
        }

        public virtual void TapReaction()
        {
            // A new bounce cannot start while one is running. The OnComplete callback clears the
            // flag.
            if (onTapEnabled)
                return;
            if (myScale.x == 0)
            {
                myScale = transform.localScale;
            }
            onTapEnabled = true;
            _tapReaction = DOTween.Sequence();
            _tapReaction
                .Append(transform.DOScale(myScale.x - scaleDiff, 0.1f))
                .Append(transform.DOScale(myScale.x + scaleDiff, 0.1f))
                .Append(transform.DOScale(myScale.x, 0.1f))
                .OnComplete(() =>
                {
                    onTapEnabled = false;
                    _tapReaction.Kill();
                });
            _tapReaction.Play();
        }

        protected void SetCrushEffectState(Transform effectRoot)
        {
            // Hides every child up to the number of skins except the one for the current level.
            // For example, with _powerLevel 2 and 3 children, children 0 and 2 are hidden.
            for (var i = 0; i < effectRoot.childCount && i < _skinList.Length; i++)
            {
                if (i != _powerLevel - 1)
                {
                    effectRoot.GetChild(i).gameObject.SetActive(false);
                }
            }

            // The child for the current level is activated separately, so it shows even if the
            // pooled effect came back with it disabled.
            effectRoot.GetChild(_powerLevel - 1).gameObject.SetActive(true);
        }
    }
}

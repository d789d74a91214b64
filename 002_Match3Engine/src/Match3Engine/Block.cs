/*
 * Covers a slot's chip with a block that takes one or more hits. Initialize saves the slot's
 * gravity and the chip's lock flags, then locks the chip in place and hides its art. TryCrush
 * restores those values when the level reaches zero. A block with color -1 uses the serialized
 * sprites per level and reacts to any neighbouring match. A block with a color takes its look from
 * a bundle asset, runs a looping eye-fade animation and reacts only to matches of its own color.
 * Session EventCount limits damage to one level per event.
 */
namespace Match3Engine
{
    using Builder.Resource;
    using DG.Tweening;
    using UnityEngine;

    public class Block : Immovable
    {
        public Slot slot;

        public int level = 1;

        public int color = -1;

        public Sprite[] sprites;

        private Color eyeAlphaMin;
        private Color eyeAlphaMiddle;
        private Color eyeAlphaMax;

        private SpriteRenderer eyeView;

        internal Vector3 myScale = Vector3.zero;

        [SerializeField]
        private float scaleDiff = 0.03f;

        protected SpriteRenderer sr;

        /// <summary>
        /// EventCount at the moment of the last crush, or at creation. TryCrush only acts when the
        /// session's count has moved on, so several hits in one event cost one level, and a block
        /// is not hit in the event that created it.
        /// </summary>
        protected int eventCountBorn;

        /// <summary>
        /// Chip and slot settings saved before the block locked them. TryCrush puts them back when
        /// the block breaks.
        /// </summary>
        protected bool _defChipLockSwap;
        protected bool _defChipLockMatch;
        protected bool _defChipLockGravity;
        protected bool _defChipLockReplace;
        protected bool _defSlotGravity;

        internal bool onTapEnabled;

        private Sequence idleSequense;
        private Sequence tapNewReaction;

        /// <summary>
        /// True when the block has a color. It switches sprites and tap feedback to the
        /// bundle-based eye animation.
        /// </summary>
        private bool newMechAllow;

        private int blockId;

        private void Awake()
        {
            FieldAssistant.main.CacheItem(this);
            // Both sequences start as empty placeholders, so NewTapReaction can read and kill
            // idleSequense even before a real idle loop exists.
            idleSequense = DOTween.Sequence();
            tapNewReaction = DOTween.Sequence();
        }

        public override void Initialize()
        {
            eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
            sr = GetComponent<SpriteRenderer>();
            _defSlotGravity = slot.gravity;
            // The slot stops applying gravity while blocked. The previous value is restored when
            // the block is destroyed.
            slot.gravity = false;
            var chip = slot.GetChip();

            if (chip)
            {
                _defChipLockMatch = chip.LockMatch;
                _defChipLockSwap = chip.LockSwap;
                _defChipLockGravity = chip.LockGravity;
                _defChipLockReplace = chip.LockReplace;
                chip.LockSwap = true;
                chip.LockMatch = true;
                chip.LockGravity = true;
                chip.LockReplace = true;
                // The chip stays in the slot under the block but is hidden and cannot swap, match,
                // fall or be replaced until the block breaks.
                chip.artRoot.SetActive(false);
            }

            if (color >= 0)
            {
                newMechAllow = true;
                var bundleLoader = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<BlockResource>("ui_main", "Match3/BlockResource", true);

                sr.sprite = bundleLoader.GetMainView(color);

                eyeView = transform.GetChild(0).GetComponent<SpriteRenderer>();
                eyeView.gameObject.SetActive(true);
                eyeView.sprite = bundleLoader.GetAdditionalView(color);

                eyeAlphaMin = new Color(1, 1, 1, 0);
                eyeAlphaMiddle = new Color(1, 1, 1, 0.5f);
                eyeAlphaMax = new Color(1, 1, 1, 1);

                NewEyeIdle();
            }


            if (!newMechAllow)
            {
                // Picks the sprite for the current level, capped at the sprite count. For example,
                // level 3 with two sprites is clamped to 2 and shows sprites[1].
                var spriteId = Mathf.Clamp(level, 0, sprites.Length);
                sr.sprite = sprites[spriteId - 1];
            }

            // Collect id for the goal check in TryCrush: 27 without a color, 26 with one.
            blockId = color < 0 ? 27 : 26;
        }

        private void OnDestroy()
        {
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public override Chip GetChip()
        {
            return slot.GetChip();
        }

        public virtual void TapReaction()
        {
            // Colored blocks use the eye animation instead of the scale bounce.
            if (newMechAllow)
            {
                NewTapReaction();
                return;
            }

            if (onTapEnabled)
                return;
            if (myScale.x == 0)
            {
                myScale = transform.localScale;
            }
            onTapEnabled = true;
            var tapReaction = DOTween.Sequence();
            tapReaction
                .Append(transform.DOScale(myScale.x - scaleDiff, 0.1f))
                .Append(transform.DOScale(myScale.x + scaleDiff, 0.1f))
                .Append(transform.DOScale(myScale.x, 0.1f))
                .OnComplete(() =>
                {
                    onTapEnabled = false;
                    tapReaction.Kill();
                });
            tapReaction.Play();
        }

        private void NewTapReaction()
        {
            if (onTapEnabled)
                return;
            if (myScale.y == 0)
            {
                myScale = transform.localScale;
            }

            // The tap takes 0.5 s: a 0.25 s joined step, then a 0.25 s step. Adding 0.5 to the
            // idle position lets the loop resume where it would have been had it kept running.
            var time = idleSequense.fullPosition + 0.5f;
            idleSequense.Kill();

            onTapEnabled = true;

            tapNewReaction = DOTween.Sequence();
            tapNewReaction
                .Join(eyeView.DOColor(eyeAlphaMin, 0.1f))
                .Join(transform.DOScaleY(myScale.y + scaleDiff, 0.25f))
                .Append(eyeView.DOColor(eyeAlphaMax, 0.25f))
                .Join(transform.DOScaleY(myScale.y, 0.25f))
                .OnComplete(() =>
                {
                    onTapEnabled = false;
                    tapNewReaction.Kill();

                    NewEyeIdle(time);
                });
        }

        private void NewEyeIdle(float time = 0)
        {
            idleSequense = DOTween.Sequence();
            idleSequense
                .Append(eyeView.DOColor(eyeAlphaMiddle, 1.5f))
                .Append(eyeView.DOColor(eyeAlphaMax, 1.5f))
                .Play()
                .SetLoops(-1);

            // The idle loop lasts 3 s (two 1.5 s fades). A start time past one cycle is wrapped
            // once, for example 3.2 becomes 0.2, while 2.8 is kept.
            idleSequense.fullPosition = time < idleSequense.Duration(false) ? time : time - idleSequense.Duration(false);
        }

        /// <summary>
        /// Shrinks briefly, overshoots, then scales to zero and destroys the object. onTapEnabled
        /// stays set meanwhile so taps are ignored.
        /// </summary>
        private void DestoyReaction()
        {
            onTapEnabled = true;
            var destroyReaction = DOTween.Sequence();
            destroyReaction
                .Append(transform.DOScale(0.95f, 0.1f))
                .Append(transform.DOScale(1.05f, 0.1f))
                .Append(transform.DOScale(0f, 0.2f))
                .OnComplete(() =>
                {
                    onTapEnabled = false;
                    Destroy(gameObject);
                    destroyReaction.Kill();
                });
            destroyReaction.Play();
        }

        public virtual bool ProcessMatchIn()
        {
            return true;
        }

        public virtual bool ProcessExplodeIn()
        {
            TryCrush();
            return true;
        }

        public virtual bool ProcessMatchNear(int nearId)
        {
            // A colored block ignores matches of other colors. A block with color -1 reacts to
            // every neighbouring match.
            if (color != -1 && nearId != color)
            {
                return false;
            }
            TryCrush();
            return true;
        }

        public virtual void TryCrush()
        {
            if (eventCountBorn != MonoSingleton<SessionAssistant>.Instance.EventCount)
            {
                eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;

                AudioAssistant.Shot("BlockCrush");

                var field = FieldAssistant.main.field;
                // Writes the new level into the field grid, so the grid always holds the remaining
                // hits. At zero it marks the cell as cleared.
                field.blocks[slot.x, slot.y] = --level;

                if (level == 0)
                {
                    // Undoes everything Initialize changed, so the freed chip behaves and looks as
                    // it did before the block covered it.
                    slot.gravity = _defSlotGravity;
                    var chip = slot.GetChip();
                    if (chip)
                    {
                        chip.LockSwap = _defChipLockSwap;
                        chip.LockMatch = _defChipLockMatch;
                        chip.LockGravity = _defChipLockGravity;
                        chip.LockReplace = _defChipLockReplace;
                        chip.artRoot.SetActive(true);
                    }

                    if(MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(blockId))
                    {
                        var collectData = new CollectItemData
                        {
                            id = blockId,
                            item = transform,
                            bornPos = transform.position,
                            simple = true
                        };
                        MonoSingleton<SessionAssistant>.Instance.logic.Collect(collectData);
                    }

                    Destroy(gameObject);
                }
                else
                {
                    TapReaction();
                    var idx = level - 1;

                    // The sprite is swapped only when the new level has one. A colored block keeps
                    // its bundle sprite unless the serialized array also has an entry at that
                    // index.
                    if (idx >= 0 && idx < sprites.Length) 
                        sr.sprite = sprites[level - 1];
                }
            }
        }
    }
}

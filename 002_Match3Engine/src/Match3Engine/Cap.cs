/*
 * A cap works alongside the Chip on the same object and, when destroyed, grants the player extra
 * moves equal to MovesCount. Awake locks that chip against matching, swapping and replacing, and
 * registers the cap in the field cache. DestroyChipFunction starts a coroutine that plays the
 * crush animation, applies the extra moves, optionally notifies jelly handlers about the slot,
 * waits for the animation to end and removes the chip. While the coroutine runs, the matching
 * property holds the session's shared matching counter up.
 */
using System.Collections;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    public class Cap : ChipBehaviour, IDestroyHandler
    {
        public SpriteRenderer Sr;
        public int LockPower = 0;
        public int MovesCount;
        public Sprite[] sprites;

        private Chip chip;

        private bool _matching = false;
        private bool _notify = false;

        public virtual bool matching
        {
            get { return _matching; }
            set
            {
                // Returning on an unchanged value keeps the session counter balanced: each
                // increment is paired with exactly one decrement.
                if (value == _matching)
                    return;

                _matching = value;
                chip.matching = _matching;

                if (_matching)
                    MonoSingleton<SessionAssistant>.Instance.matching++;
                else
                    MonoSingleton<SessionAssistant>.Instance.matching--;
            }
        }

        private void Awake()
        {
            if (!Sr)
            {
                Sr = GetComponentInChildren<SpriteRenderer>();
            }

            chip = GetComponent<Chip>();
            chip.LockMatch = true;
            chip.LockSwap = true;
            chip.LockReplace = true;
            chip.friable = true;
            chip.bonus = Chip.BonusType.Bonus;
            FieldAssistant.main.CacheItem(this);
        }

        private void OnDestroy()
        {
            // Clearing matching here releases the session counter if the object is destroyed while
            // the destroy routine still holds it.
            matching = false;
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public override Chip GetChip()
        {
            return chip;
        }

        public void Initialize()
        {
            // The sprite index is MovesCount minus one, so MovesCount 3 uses sprites[2]; a count
            // of 0, or one past the array, leaves the current sprite.
            if (MovesCount - 1 >= 0 && MovesCount - 1  < sprites.Length)
            {
                Sr.sprite = sprites[MovesCount - 1];
            }
        }

        public void DestroyChipFunction(bool destroyOption = false, bool notify = true)
        {
            _notify = notify;
            StartCoroutine(DestroyChipRoutine());
        }

        private IEnumerator DestroyChipRoutine()
        {
            // When destruction is locked, the routine resets the chip's destroing flag and stops,
            // so no moves are granted and the object stays.
            if (chip.LockDestroy)
            {
                chip.destroing = false;
                yield break;
            }

            matching = true;

            var anim = GetComponent<Animation>();
            chip.animations.PlayDestroyAnimation(anim, false);

            AudioAssistant.Shot("ChipCrush");

            yield return new WaitForSeconds(0.1f);

            var logic = MonoSingleton<SessionAssistant>.Instance.logic;
            var extraMoves = new ExtraMoves();
            extraMoves.Count = MovesCount;
            logic.ApplyGoods(extraMoves);

            matching = false;

            if (_notify)
            {
                EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(chip.parentSlot.slot));
            }

            // The object is removed only after the destroy animation finishes, although the moves
            // and the notification have already been applied.
            yield return new WaitWhile(() => anim.isPlaying);

            chip.ParentRemove();
            Destroy(gameObject);
        }
    }
}

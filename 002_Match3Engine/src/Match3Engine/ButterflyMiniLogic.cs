/*
 * Moves butterfly abilities around the field once per spent move. Initialize subscribes
 * Teleportation to the session's move-count change event and caches the field's ButterflyAbility
 * items. Teleportation locks input and starts MainRoutine only when moves went down while the
 * level is playing, unfinished and has moves left. MainRoutine raises the animate and matching
 * counters and gathers the slots that pass the replace predicate. It moves each cached butterfly
 * in turn to a different random one of those slots, destroying the chip there, then lowers the
 * counters and unlocks input. ResetAll and OnDestroy detach the event handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Abilities;
using UnityEngine;

namespace Match3Engine
{
    public class ButterflyMiniLogic : LevelMiniLogic
    {
        private System.Predicate<Slot> _replaceCondition;
        private List<Slot> targetSlots = new List<Slot>();
        private List<MonoBehaviour> _cachedButterflyList = new List<MonoBehaviour>();

        public ButterflyMiniLogic() { }

        /// <summary>
        /// Passed to each teleport animation; it equals the number of cached butterflies but is
        /// never less than 1, so an empty list still gives 1.
        /// </summary>
        private int TeleportTimeCoeficient
        {
            get { return Mathf.Max(1, this._cachedButterflyList.Count); }
        }

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);
            _complete = true;
            SessionAssistant.Instance.OnMovesCountWasChanged += Teleportation;

            if (FieldAssistant.main.HasCachedItems(typeof(ButterflyAbility)))
            {
                _cachedButterflyList = FieldAssistant.main.GetCachedItems(typeof(ButterflyAbility));
            }

            this._replaceCondition = delegate (Slot s)
            {
                return SessionAssistant.Instance.CanReplaceChip(s, true, false) && s.GetChip().powerup == 0 && s.GetChip().bonus == 0
                && !s.LockSwap && SessionAssistant.Instance.logic.CanReplaceItem((int)s.GetChip().id)
                && !SessionAssistant.Instance.logic.CollectionItem((int)s.GetChip().id);
            };

        }

        public void Teleportation(int prevMoves, int newMoves)
        {
            if (prevMoves > newMoves
                && SessionAssistant.Instance.logic.IsPlaying 
                && !SessionAssistant.Instance.logic.IsFinished 
                && 0 < SessionAssistant.Instance.logic.MovesCount)
            { 
                ControlAssistant.LockInput();
                this.StartCoroutine(MainRoutine());              
            }
        }

        protected override IEnumerator MainRoutine()
        {
            yield return Utils.WaitFor(SessionAssistant.Instance.CanIWait, 0.2f);
            if (!SessionAssistant.Instance.logic.IsPlaying && SessionAssistant.Instance.logic.IsFinished)
            { 
                yield break;
            }

            SessionAssistant.Instance.animate++;
            SessionAssistant.Instance.matching++;

            this.targetSlots.Clear();
            FieldAssistant.main.GetSlots(this._replaceCondition, ref this.targetSlots);

            // Each cached item is cast to ButterflyAbility; once the candidate slots run out, the
            // remaining butterflies stay where they are for this move.
            foreach (ButterflyAbility bf in this._cachedButterflyList)
            {
                if (targetSlots.Count > 0)
                {
                    Slot newTargetSlot = targetSlots[RandFuncs.RndRange(0, targetSlots.Count - 1)];
                    targetSlots.Remove(newTargetSlot);
                    // Locking the slot keeps other logic off it while the butterfly plays its
                    // leaving animation.
                    newTargetSlot.locked = true;

                    yield return new WaitForSeconds(bf.DoTeleportAnimation(false, TeleportTimeCoeficient));

                    if (newTargetSlot.GetChip())
                    {
                        newTargetSlot.GetChip().DestroyChip();
                    }
                    newTargetSlot.locked = false;

                    // The ability is detached from its current root and attached to the target
                    // slot, so the same object moves instead of being recreated.
                    bf.GetRoot().RemoveAbility(bf);
                    newTargetSlot.AddAbility(bf);
                    yield return new WaitForSeconds(bf.DoTeleportAnimation(true, TeleportTimeCoeficient));
                }
            }

            SessionAssistant.Instance.animate--;
            SessionAssistant.Instance.matching--;

            ControlAssistant.UnlockInput();
        }

        public override void ResetAll()
        {
            base.ResetAll();
            SessionAssistant.Instance.OnMovesCountWasChanged -= Teleportation;
            targetSlots.Clear();
            _cachedButterflyList.Clear();
        }
        private void OnDestroy()
        {
            if (SessionAssistant.HasInstance)
            {
                SessionAssistant.Instance.OnMovesCountWasChanged -= Teleportation;
            }
        }
    }
}

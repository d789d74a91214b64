/*
 * Finishes every litchi on the field once none of them has a Level above 1. Initialize caches the
 * LitchiAbility items and subscribes to move-count changes and to each litchi's hammer booster
 * attack. Either trigger locks input and starts MainRoutine. MainRoutine waits for the session,
 * checks every litchi's level and, if all are at 1 or below, calls FinalAttack on each and empties
 * the cache. completeResult stays true after a successful pass, so later triggers are ignored
 * until ResetAll clears it.
 */
using System.Collections;
using System.Linq;
using Match3Engine.Abilities;

namespace Match3Engine
{
    public class LitchiMiniLogic : LevelMiniLogic
    {
        /// <summary>
        /// Set to true by MainRoutine when every cached litchi is at Level 1 or below. While it is
        /// true, neither trigger starts another pass.
        /// </summary>
        bool completeResult;

        System.Collections.Generic.List<LitchiAbility> cachedLitchiList;

        public override bool IsComplete{ get{ return true; } }

        /// <summary>
        /// Litchis are cached by type when the level starts. If none are cached the list starts
        /// empty.
        /// </summary>
        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);

            if (FieldAssistant.main.HasCachedItems(typeof(LitchiAbility)))
            {
                cachedLitchiList = FieldAssistant.main.GetCachedItems(typeof(LitchiAbility)).Cast<LitchiAbility>().ToList();
            }
            else
            {
                cachedLitchiList = new System.Collections.Generic.List<LitchiAbility>();
            }

            MonoSingleton<SessionAssistant>.Instance.OnMovesCountWasChanged += this.TryFinishAll;

            cachedLitchiList.ForEach(x => x.OnHammerBoosterAttack += TryFinishAfterHammerBooster);

            _complete = true;
        }

        void TryFinishAll(int prevMoves, int newMoves)
        {
            // Only a decrease in moves, meaning a move was spent, counts. The level must also
            // still be playing and unfinished, with moves left.
            if (prevMoves > newMoves && MonoSingleton<SessionAssistant>.Instance.logic.IsPlaying && !MonoSingleton<SessionAssistant>.Instance.logic.IsFinished &&
                0 < MonoSingleton<SessionAssistant>.Instance.logic.MovesCount && !completeResult)
            {
                ControlAssistant.LockInput();
               
                StartCoroutine(this.MainRoutine());
            }
        }

        void TryFinishAfterHammerBooster()
        {
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsPlaying && !MonoSingleton<SessionAssistant>.Instance.logic.IsFinished &&
                0 < MonoSingleton<SessionAssistant>.Instance.logic.MovesCount && !completeResult)
            {
                ControlAssistant.LockInput();
               
                StartCoroutine(this.MainRoutine());
            }
        }
        
        protected override IEnumerator MainRoutine()
        {
            yield return Utils.WaitFor(MonoSingleton<SessionAssistant>.Instance.CanIWait, 0.1f);
            // The routine exits early only when the logic is both not playing and finished.
            if (!MonoSingleton<SessionAssistant>.Instance.logic.IsPlaying && MonoSingleton<SessionAssistant>.Instance.logic.IsFinished) yield break;
            // These session counters are raised for the duration of the check and lowered by the
            // same amount at its end.
            MonoSingleton<SessionAssistant>.Instance.animate++;
            MonoSingleton<SessionAssistant>.Instance.matching++;
            completeResult = true;

            // With an empty cache, completeResult stays true and no FinalAttack is issued.
            foreach (var litchiAbility in cachedLitchiList)
            {
                if (litchiAbility.Level > 1)
                {
                    completeResult = false;
                    break;
                }
            }

            if (completeResult)
            {
                foreach (var litchiAbility in cachedLitchiList)
                {
                    litchiAbility.FinalAttack();
                }
                
                // Clearing the list makes any later pass find nothing to attack.
                cachedLitchiList.Clear();
            }
            MonoSingleton<SessionAssistant>.Instance.animate--;
            MonoSingleton<SessionAssistant>.Instance.matching--;
            ControlAssistant.UnlockInput();
        }

        public override void ResetAll()
        {
            base.ResetAll();
            
            completeResult = false;
            if (MonoSingleton<SessionAssistant>.HasInstance) MonoSingleton<SessionAssistant>.Instance.OnMovesCountWasChanged -= this.TryFinishAll;
            // The list is emptied, but the hammer booster subscriptions made in Initialize are not
            // removed here.
            cachedLitchiList.Clear();
        }

        private void OnDestroy()
        {
            if (MonoSingleton<SessionAssistant>.HasInstance) MonoSingleton<SessionAssistant>.Instance.OnMovesCountWasChanged -= this.TryFinishAll;
        }
    }
}

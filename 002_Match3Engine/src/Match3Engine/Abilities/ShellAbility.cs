/*
 * A multi-slot shell that loses a level per hit from 5, swapping sprites as it goes, and at level
 * 1 launches a pearl chip toward a slot registered under its born id. Initialize stores how many
 * pearls it will release, the candidate slots and a step bound for a downward search. Attack takes
 * at most one hit per session event and none while a spawn runs. SpawnShellItem picks a slot,
 * flies the pearl there and replaces its chip, then removes the shell after its last pearl or
 * resets it to level 5.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine.Abilities
{
    public class ShellAbility : MultiSlotAbility
    {
        public override Vector3 CrushEffectPosition => transform.position + new Vector3(-0.5f, 0.25f);

        [SerializeField] private Sprite[] mainLevelSprites;
        [SerializeField] private Sprite[] additionalLevelSprites;
        [SerializeField] private SpriteRenderer mainView;
        [SerializeField] private SpriteRenderer frontView;
        [SerializeField] private SpriteRenderer additionView;
        
        /// <summary>
        /// Candidate landing slots. ShuffleList reorders this same list in place on every spawn.
        /// </summary>
        private List<Slot> targetSlots = new List<Slot>();

        /// <summary>
        /// Holds the number of pearls still to release, starting at the level given to base
        /// Initialize and read back as this.level.
        /// </summary>
        private int bornQueues;
        /// <summary>
        /// Counts hits down from SHELL_MAX_LEVEL. A pearl spawn starts when it reaches 1.
        /// </summary>
        private int shellLevel;
        /// <summary>
        /// Height minus one bounds the downward fallback search in SpawnShellItem.
        /// </summary>
        private int fieldHeightLimit;
        
        private const int SHELL_MAX_LEVEL = 5;
        private const float PEAR_BORN_WAIT_TIME = 0.5f;

        /// <summary>
        /// A pearl may land only where the chip can be replaced, has no powerup or bonus, the slot
        /// is not swap-locked, and the logic allows replacing that chip id.
        /// </summary>
        private Predicate<Slot> pearlBornCondition;

        public void Initialize(int level, int bornId)
        {
            base.Initialize(level);

            bornQueues = this.level;
            shellLevel = SHELL_MAX_LEVEL;
            
            targetSlots = FieldAssistant.main.GetCollectibleItemBornSlotsWithId(bornId);
            fieldHeightLimit = FieldAssistant.main.fieldData.height - 1;

            pearlBornCondition = s => MonoSingleton<SessionAssistant>.Instance.CanReplaceChip(s)
                                      && s.GetChip().powerup == Chip.PowerupType.None
                                      && s.GetChip().bonus == Chip.BonusType.None
                                      && !s.LockSwap
                                      && MonoSingleton<SessionAssistant>.Instance.logic.CanReplaceItem(s.GetChip().id);
        }
        
        /// <summary>
        /// A super attack counts as one ordinary hit.
        /// </summary>
        public override void SuperAttack()
        {
            Attack();
        }

        public override void Attack()
        {
            // Once a hit is taken, eventCountBorn matches the session's EventCount, so later hits
            // in the same event are ignored.
            if (eventCountBorn >= MonoSingleton<SessionAssistant>.Instance.EventCount)
                return;

            // No hits are taken outside play or while a pearl spawn is in progress.
            if (!MonoSingleton<SessionAssistant>.Instance.IsPlaying || processing)
                return;

            MonoSingleton<SessionAssistant>.Instance.Pool.Pop("PearlShell_glowEffect", new AutoPushParticleEffect.Memento
                                                          {
                                                              position = CrushEffectPosition
                                                              , rotation = Quaternion.identity
                                                          });

            processing = true;
            eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
            // Four hits take the shell from 5 to 1, changing sprites at 4, 3, 2 and 1.
            shellLevel--;
            
            ManageViewByLevel();

            // processing stays true through the spawn, blocking hits until the shell resets or is
            // destroyed.
            if (shellLevel == 1)
                StartCoroutine(SpawnShellItem());
            else
                processing = false;
        }

        private IEnumerator SpawnShellItem()
        {
            yield return Utils.WaitFor(MonoSingleton<SessionAssistant>.Instance.CanIWait, 0.15f);
            // The game is over, so no spawn starts and the session counters are not raised.
            if (!MonoSingleton<SessionAssistant>.Instance.logic.IsPlaying && MonoSingleton<SessionAssistant>.Instance.logic.IsFinished)
                yield break;
            // These counters are raised for the whole spawn and lowered on both exits below.
            MonoSingleton<SessionAssistant>.Instance.animate++;
            MonoSingleton<SessionAssistant>.Instance.matching++;

            bool noSuitableSlot = false;

            // Shuffling first keeps the pearl from always landing on the earliest suitable
            // candidate.
            ShuffleList(targetSlots);
            Slot targetSlot = targetSlots.Find(x => pearlBornCondition(x));

            if (targetSlot == null)
            {
                // As a fallback, the walk starts from the first candidate that has a slot beneath
                // it and steps downward.
                Slot bottomSlot = targetSlots.Find(x => x.GetNearSlot(Side.Bottom));

                int underShellSlotFallCounter = fieldHeightLimit;

                // The pre-decrement bounds the walk. Height 9 gives a limit of 8 and at most 7
                // slots tested, starting with that candidate.
                while (targetSlot == null && --underShellSlotFallCounter > 0)
                {
                    if (bottomSlot == null)
                    {
                        noSuitableSlot = true;
                        break;
                    }

                    if (pearlBornCondition(bottomSlot))
                        targetSlot = bottomSlot;

                    bottomSlot = bottomSlot.GetNearSlot(Side.Bottom);
                }

                // With no slot found, the shell resets to level 5 and the counters raised above
                // are lowered before leaving.
                if (noSuitableSlot || targetSlot == null)
                {
                    RebornShell();
                    MonoSingleton<SessionAssistant>.Instance.animate--;
                    MonoSingleton<SessionAssistant>.Instance.matching--;
                    yield break;
                }
            }

            yield return new WaitForSeconds(PEAR_BORN_WAIT_TIME);

            var pearl = ContentAssistant.main.GetItem<PearlChip>("PearlChip");
            var animDuration = MonoSingleton<AnimationAssistant>.Instance.NewRainbowFlyTo(pearl.transform
                                                  , targetSlot.transform.position
                                                  , (Vector3.left * 2).Rotate2DVec(UnityEngine.Random.Range(-30, 30))
                                                  , launchCurveHighness: 0.9f
                                                  , startDelay: 0.9f
                                                  , arcDuration: 1.5f
                                                  , flyCurveCoeff: 0.8f
                                                  , flySpeedCoeff: 20f)
                                              ;
            
            // The pearl draws on the Particles layer while flying and returns to Default once
            // placed.
            pearl.artRootComponent.SetLayer("Particles");
            yield return new WaitForSeconds(animDuration);
            
            // Any chip left in the slot is destroyed so the pearl can take its place.
            if (targetSlot.GetChip())
                targetSlot.GetChip().DestroyChip();
            
            targetSlot.SetChip(pearl);
            pearl.artRootComponent.SetLayer("Default");
            
            // A level of 2 gives two launches: the first resets the shell, and the second removes
            // the ability and destroys the object.
            if (--bornQueues < 1)
            {
                RemoveAbility();
                Destroy(gameObject);
            } 
            else 
                RebornShell();

            MonoSingleton<SessionAssistant>.Instance.animate--;
            MonoSingleton<SessionAssistant>.Instance.matching--;
            
        }

        /// <summary>
        /// Reborn's view update has no case for level 5, so RestoreView is what brings back the
        /// starting sprites and hides the extra views.
        /// </summary>
        private void RebornShell()
        {
            Reborn();
            processing = false;
            RestoreView();
        }
        
        private void Reborn()
        {
            shellLevel = SHELL_MAX_LEVEL;
            ManageViewByLevel();
        }

        /// <summary>
        /// The cases build on each other. Level 3 only adds the extra sprite, keeping the main
        /// sprite and front view set at level 4.
        /// </summary>
        private void ManageViewByLevel()
        {
            switch (shellLevel)
            {
                case 4:
                    mainView.sprite = mainLevelSprites[1];
                    frontView.gameObject.SetActive(true);
                    break;
                case 3:
                    additionView.sprite = additionalLevelSprites[0];
                    additionView.gameObject.SetActive(true);
                    break;
                case 2:
                    mainView.sprite = mainLevelSprites[2];
                    break;
                case 1:
                    mainView.sprite = mainLevelSprites[3];
                    additionView.sprite = additionalLevelSprites[1];
                    break;
            }
        }

        private void RestoreView()
        {
            mainView.sprite = mainLevelSprites[0];
            additionView.gameObject.SetActive(false);
            frontView.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fisher–Yates shuffle done in place. Range excludes its int maximum, so count + 1 lets an
        /// item stay put. The same list is returned.
        /// </summary>
        private List<T> ShuffleList<T>(List<T> list)
        {
            int count = list.Count;

            while (count > 1)
            {
                count--;
                var currIndex = UnityEngine.Random.Range(0, count + 1);
                (list[currIndex], list[count]) = (list[count], list[currIndex]);
            }

            return list;
        }
    }
}

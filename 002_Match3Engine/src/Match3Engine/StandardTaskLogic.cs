/*
 * Task logic for standard match-3 levels. It reacts to level events by opening windows, playing
 * sounds and recording achievements. Finishing a level records achievements and the leaderboard,
 * advances training or puzzle progress, and opens the level-complete window. The no-moves, time-up
 * and quit windows are fed the main task list only when the session logic is a CollectLevelLogic.
 * Rewards add the session's extra coins to the coin entry. Bottle callbacks raise and lower the
 * session's processing counter around each fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Match3Engine.Core.EventSystem;

namespace Match3Engine
{
    public class StandardTaskLogic : Match3TaskLogic, IBoosterHandler, IBottleHandler, IBombDestroyHandler, ITryAgainHandler
    {
        protected int coinsBeforeConvert;
        protected int coinsAfterConvert;

        private const int MAX_PRIOR = 50;

        public StandardTaskLogic()
        {
            // m_Prior is inherited; this class always starts it at MAX_PRIOR, 50.
            m_Prior = MAX_PRIOR;
        }
        
        /// <summary>
        /// Reads the session logic's rewards on every access, so callers see the live list, not a
        /// copy taken at construction.
        /// </summary>
        public List<Match3Level.LevelReward> LevelReward
        {
            get
            {
                return MonoSingleton<SessionAssistant>.Instance.logic.Rewards;
            }
        }        
        
        public override IEnumerator FinishLevelRoutine()
        {
            AudioAssistant.ShotWithFadeMusic("YouWin", 0.5f, 0.5f, 0f);
            AudioAssistant.main.PlayMusic("Menu");
            // A non-zero override level wins: with override 0 and current level 12 it reports 12,
            // and with override 7 it reports 7.
            int level = LevelLoadController.CurrentOverrideLevel != 0 ? LevelLoadController.CurrentOverrideLevel : LevelLoadController.CurrentLevel;
            MonoSingleton<Achievements>.Instance.LevelComleted(level);
            SocialServices.PostLevelToLeaderBoard(level);
            MonoSingleton<HUDController>.Instance.HiddenLockBoosterButton(false);
            
            if (LevelLoadController.Match3Type == Match3Type.Training)
            {
                MonoSingleton<Training.TrainingController>.Instance.TryIncreaseCurrentTrainingItemProgress();
            }
            
            if (LevelLoadController.Match3Type == Match3Type.Puzzle)
            {
                MonoSingleton<Puzzle.PuzzleController>.Instance.TryIncreaseCurrentTrainingItemProgress();
            }

            // The window opens after the achievement, leaderboard and progress updates; the
            // coroutine then ends in the same frame.
            OpenCompleteLevelWindow();
            
            yield break;
        }

        public override IEnumerator NoMovesRoutine()
        {
            UIOutOfMovesWindow outOfMoves =
                MonoSingleton<UIMainController>.Instance.GetWindow<UIOutOfMovesWindow>("OutOfMoves");
            // The as cast gives null for any other logic type; the window still opens, just
            // without task data.
            CollectLevelLogic logic = MonoSingleton<SessionAssistant>.Instance.logic as CollectLevelLogic;
            if (logic != null)
            {
                outOfMoves.SetData(logic.GetMainTaskList(), logic.FailsCount);
            }
            outOfMoves.OpenWindow();
            
            yield break;
        }

        public override IEnumerator NoTimeRoutine()
        {
            UITimeUpWindow timeUp =
                MonoSingleton<UIMainController>.Instance.GetWindow<UITimeUpWindow>("TimeUp");
            CollectLevelLogic logic = MonoSingleton<SessionAssistant>.Instance.logic as CollectLevelLogic;
            if (logic != null)
            {
                timeUp.SetData(logic.GetMainTaskList(), logic.FailsCount);
            }
            timeUp.OpenWindow();
            yield break;
        }
        
        /// <summary>
        /// Calls doTryAgain directly when it is non-null, showing no window and never calling
        /// doExit.
        /// </summary>
        public override void TryExitFromLevel(Action doTryAgain, Action doExit, UIBaseWindow parentWindow = null)
        {
            if (doTryAgain != null)
            {
                doTryAgain();
            }
        }

        public void Exit(Action doTryAgain, Action doExit, UIBaseWindow parentWindow = null)
        {
            if (doTryAgain != null)
            {
                doTryAgain();
            }
        }

        public bool CanShow()
        {
            return true;
        }
        
        public override void QuitLevel()
        {
            UIQuitMatch3Window quitWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuitMatch3Window>("QuitMatch3PopUp");
            // The Unity bool conversion skips the whole quit flow if the window is not found.
            if (quitWindow)
            {
                CollectLevelLogic logic = MonoSingleton<SessionAssistant>.Instance.logic as CollectLevelLogic;

                if (logic != null)
                {
                    // Old task item children are destroyed before SetData refills the container,
                    // so reopening the window does not stack duplicate items.
                    foreach (Transform tr in quitWindow.TaskItemsContainer)
                    {
                        UnityEngine.Object.Destroy(tr.gameObject);
                    }

                    quitWindow.SetData(logic.GetMainTaskList());
                }

                quitWindow.OpenWindow();
                // The field is hidden while the quit window is shown.
                MonoSingleton<FieldCamera>.Instance.HideField();
            }
        }

        public override void CalculateRewardsAfterFinish(List<Match3Level.LevelReward> rewards)
        {
            List<Match3Level.LevelReward> tempRewards = new List<Match3Level.LevelReward>();
            Match3Level.LevelReward coins = new Match3Level.LevelReward
            {
                type = SoftCurrencyType.Coins,
                count = MonoSingleton<SessionAssistant>.Instance.logic.AdditionalCoinsCount
            };

            tempRewards.Add(coins);

            MonoSingleton<GameController>.Instance.CompleteMatch3Level(tempRewards, true);

            // Adds the extra coins on top of the existing coin entry: 100 plus 20 extra gives 120.
            // Throws NullReferenceException if LevelReward has no Coins entry.
            LevelReward.Find(x => x.type.Equals(SoftCurrencyType.Coins)).count +=
                MonoSingleton<SessionAssistant>.Instance.logic.AdditionalCoinsCount;

            MonoSingleton<HUDController>.Instance.HideSkipFinishButton();
        }
        
        public override void SendRewardsBeforeConvert(List<Match3Level.LevelReward> rewards)
        {
            Match3Level.LevelReward coins = rewards.Find(x => x.type == SoftCurrencyType.Coins);
            // Saves the coin count for subclasses; throws NullReferenceException when rewards has
            // no Coins entry.
            coinsBeforeConvert = coins.count;
        }
        
        public override void SendRewardsAfterConvert(List<Match3Level.LevelReward> rewards)
        {
        }
        
        public override void AddCollectItem(int slotId, int count)
        {
            AudioAssistant.Shot("CoinsAdd");
        }
        
        public override void ExplosiveChainEnd(Vector3 pos, int length)
        {
        }
        
        public void UseBooster(BoosterType type, int count)
        {
            // The combined booster is recorded as one Dynamite use plus one Lightning use.
            if (type == BoosterType.DynamiteAndLightning)
            {
                MonoSingleton<Achievements>.Instance.TrackUseBooster(BoosterType.Dynamite);
                MonoSingleton<Achievements>.Instance.TrackUseBooster(BoosterType.Lightning);
            }
            else
            {
                MonoSingleton<Achievements>.Instance.TrackUseBooster(type);
            }
        }

        public void BuyBooster(BoosterType type, int count)
        {
        }
        
        public void OnFill(EnergyBottle bottle)
        {
            AudioAssistant.Shot("FlaskFill");
        }

        public void OnChange(EnergyBottle bottle)
        {
            // Sends the bottle's fill ratio, Liquid over MaxLiquid, to the HUD score.
            HUDController.SetScore(bottle.Liquid / bottle.MaxLiquid);
        }

        public void OnStartFilling(EnergyBottle bottle)
        {
            // Each OnStartFilling must be paired with OnFinishFilling, or the session's processing
            // counter stays raised.
            MonoSingleton<SessionAssistant>.Instance.processing++;
        }

        public void OnFinishFilling(EnergyBottle bottle)
        {
            MonoSingleton<SessionAssistant>.Instance.processing--;
        }
        
        public void OnBomb(int radius, Explosions.IExplosion explosion, Slot slot)
        {
        }

        public void OnBomb(int radius)
        {
        }

        private void OpenCompleteLevelWindow()
        {
            UILevelCompleteWindow lvlComplete = MonoSingleton<UIMainController>.Instance.GetWindow<UILevelCompleteWindow>("LevelComplete");
            // LevelReward includes the extra coins added by CalculateRewardsAfterFinish only if
            // that method has already run.
            lvlComplete.SetData(LevelReward);

            lvlComplete.OpenWindow();
            MonoSingleton<HUDController>.Instance.RollInSettingsPanel();
        }
    }   
}

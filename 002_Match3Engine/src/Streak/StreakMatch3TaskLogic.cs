/*
 * Connects the streak event to the lifecycle of a match-3 level. On init it takes the event item,
 * and at level start it records the streak step for analytics. Before play it shows the streak
 * popup and applies the reward for the current step. Finishing a level with rewards advances the
 * streak by one. The try-again path either retries at once, opens the point popup first, or resets
 * the streak on the second pass.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using DG.Tweening;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Streak
{
    [NodeGroup("Streak")]
    public class StreakMatch3TaskLogic : Match3TaskLogicEventPart, ITryAgainHandler
    {
        protected StreakEventItem m_SreakEventItem;
        [SerializeField]
        protected string streakPointPopup = "StreakPoint3Popup";
        [SerializeField]
        protected string streakMatch3Popup = "StreakMatch3Popup";
        public float delayBeforeClose = 1f;

        public override bool IsLogicAvailable()
        {
            return m_SreakEventItem.IsActive;
        }

        public override void OnInit()
        {
            // The cast assumes the event item is a StreakEventItem; only StartLevel checks this
            // field for null before using it.
            m_SreakEventItem = (StreakEventItem) this.EventItem;
        }
        
        public override void StartLevel()
        {
            base.StartLevel();

            if (m_SreakEventItem == null)
            {
                return;
            }

            if (!m_SreakEventItem.IsActive)
            {
                return;
            }

            if (SessionAssistant.HasInstance)
            {
                SessionAssistant.Instance.logic.AnalyticsCollector.streakStep = m_SreakEventItem.CurrentLevel;
            }
        }
        
        public override IEnumerator SetExtraBoosters()
        {
            if (m_SreakEventItem.IsActive)
            {
                base.SetExtraBoosters();
                
                if (m_SreakEventItem.CurrentLevel > 0)
                {
                    var streakMatch3Window = MonoSingleton<UIMainController>.Instance.GetWindow<UIStreakMatch3Popup>(streakMatch3Popup);
                    streakMatch3Window.OpenWindow();
                    
                    // Waits until the popup has fully opened before the reward is applied, so the
                    // reward lands while the window is on screen.
                    yield return new WaitWhile(() => !streakMatch3Window.IsWindowCompletelyOpen());
                    
                    // GetReward returns null when the level is below every pack level, so the
                    // reward is used only if one is found.
                    var reward = m_SreakEventItem.GetReward();
                    if (reward)
                    {
                        reward.Use();
                    }

                    // The popup is closed after delayBeforeClose seconds without holding up the
                    // coroutine.
                    InvokeHelper.Invoke(streakMatch3Window.CloseWindow, delayBeforeClose);
                }
            }
        }
        
        public override void SendRewardsBeforeConvert(System.Collections.Generic.List<Match3Level.LevelReward> rewards)
        {
            if (!m_SreakEventItem.IsActive)
            {
                return;
            }
            
            base.SendRewardsBeforeConvert(rewards);
            
            // Each rewarded level raises the streak by one, and the CurrentLevel setter ignores
            // the step once MaxLevel is reached.
            m_SreakEventItem.CurrentLevel = m_SreakEventItem.CurrentLevel + 1;
        }
        
        public bool CanShow()
        {
            return m_SreakEventItem.IsActive;
        }

        public void Exit(System.Action doTryAgain, System.Action doExit, UIBaseWindow parentWindow)
        {
            // With no active streak or no progress there is nothing to lose, so the retry runs at
            // once.
            if (!m_SreakEventItem.IsActive || m_SreakEventItem.CurrentLevel == 0)
            {
                doTryAgain.SafeCall();
                return;
            }
            
            var streakPointWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIStreakPointPopup>(streakPointPopup);
            
            // On a second Exit, while the point popup is still initialized (its Init sets the
            // flag, and its parent closing clears it), the flag is cleared, the streak is reset to
            // 0 and the retry runs.
            if (streakPointWindow.inited)
            {
                streakPointWindow.inited = false;
                m_SreakEventItem.CurrentLevel = 0;
                doTryAgain.SafeCall();
                return;
            }
            
            // ParentWindow must be set before Init, because Init subscribes to the parent's state
            // changes.
            streakPointWindow.ParentWindow = parentWindow;
            streakPointWindow.Init(m_SreakEventItem);
            streakPointWindow.OpenWindow();
        }
    }
}

/*
 * Connects fairy-tale event progress to the match-3 level flow. Rewards advance the book page once
 * the current page's levels are complete. Exit picks between retrying at once and a two-step flow:
 * the first call opens a point popup, and a later call resets the page progress and retries.
 */
using Match3Engine.Core.EventSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyTale
{
    public class FairyTaleMatch3TaskLogic : Match3TaskLogicEventPart, ITryAgainHandler 
    {
        [SerializeField]
        protected string eventPointPopup;
        
        protected FairyTaleEventItem fairyTaleEventItem;
        
        /// <summary>
        /// This is the exact inverse of CanShow, so only one of the restart popup and this retry
        /// handler applies to a given level.
        /// </summary>
        public override bool CanShowRestartLevelPopup => !fairyTaleEventItem.IsMatchCompatible;

        public override void OnInit()
        {
            fairyTaleEventItem = EventItem as FairyTaleEventItem;
        }

        public override void SendRewardsAfterConvert(List<Match3Level.LevelReward> rewards)
        {
            base.SendRewardsAfterConvert(rewards);
            // OpenNextPage also checks that the next page is already unlocked by day, so
            // completing a page may leave the index unchanged.
            if (fairyTaleEventItem.CurrentPage.IsMatch3Completed())
            {
                fairyTaleEventItem.OpenNextPage();
            }
        }

        public bool CanShow()
        {
            return fairyTaleEventItem.IsMatchCompatible;
        }

        public void Exit(Action doTryAgain, Action doExit, UIBaseWindow parentWindow)
        {
            // Retry at once when the level is not one of the event's pages, or when the page is
            // still at its first level and there is no progress to lose.
            if (!fairyTaleEventItem.IsMatchCompatible ||
                fairyTaleEventItem.CurrentPage.Match3DataSettings.level <= 1)
            {
                doTryAgain.SafeCall();
            }
            else
            {
                var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIFairyTalePointPopup>(eventPointPopup);
                // The popup's inited flag separates the first Exit call, which opens the popup,
                // from the second, which confirms the loss.
                if (!popup.inited)
                {
                    popup.ParentWindow = parentWindow;
                    popup.Init(fairyTaleEventItem);
                    popup.OpenWindow();
                }
                else
                {
                    // Clearing inited first means the next failure opens the popup again.
                    // OnLevelFail sets the current page back to level 1.
                    popup.inited = false;
                    fairyTaleEventItem.OnLevelFail();
                    doTryAgain.SafeCall();
                }
            }
        }
    }
}

/*
 * Opens the day-completed reward popup for the quest's chapter and day and keeps the node running
 * until that popup closes. GetReward fills in the window's chapter, day and analytics reward
 * parameters before opening it, and the close callback finishes the node. ForceFinish also opens
 * the popup.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Node, that show reward popup
    /// </summary>
    [Serializable]
    public class DailyRewardNode : ActionNode
    {
        public DailyRewardNode() : base() { }

        public override void Start()
        {
            base.Start();
            GetReward();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            GetReward();
        }

        private void GetReward()
        {
            // Chapter and day are read through the parent quest, so the node needs a quest that
            // belongs to a day within a chapter.
            string chapterId = ParentQuest.ParentDay.ParentChapter.Id;
            int dayId = ParentQuest.ParentDay.Id;

            UIDayCompletedRewardPopup rewardWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIDayCompletedRewardPopup>("DayCompletedRewardPopup");

            rewardWindow.chapter = chapterId;
            rewardWindow.day = dayId;

            rewardWindow.analyticsRewardParams = new RewardParams()
            {
                category = "location",
                sourceTypeId = "complete_day",
                levelSourceTypeId = "none"
            };

            rewardWindow.OpenPopup(OnCloseMailPopupWindow, false);
        }

        private void OnCloseMailPopupWindow(PopupCallbackParameters obj)
        {
            Finish();
        }
    }
}

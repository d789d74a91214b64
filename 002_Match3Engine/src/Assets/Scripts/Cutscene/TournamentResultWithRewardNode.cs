/*
 * Cutscene action that opens the tournament reward popup named popupName for the part given
 * through SetTournament, and finishes when that popup closes. SetTournament has to be called
 * before Start or ForceFinish, because GetReward reads m_TournamentPart.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Tournaments")]
    public class TournamentResultWithRewardNode : ActionNode, ITournamentNode
    {
        public string popupName;

        [Tooltip("Text with {0} {1}, rank, score")]
        public string textKey = string.Empty;

        protected TournamentPart m_TournamentPart;

        public void SetTournament(TournamentPart tournament)
        {
            m_TournamentPart = tournament;
        }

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

        /// <summary>
        /// The popup receives the part and its reward pack before it opens, so
        /// UITournamentRewardPopup can use both the pack and the position in OpenWindow.
        /// </summary>
        private void GetReward()
        {
            UITournamentRewardPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UITournamentRewardPopup>(popupName);

            window.tournamentPart = m_TournamentPart;
            window.GiftsPack = m_TournamentPart.GetReward();

            window.OpenPopup(OnCloseMailPopupWindow);
        }

        void OnCloseMailPopupWindow(PopupCallbackParameters obj)
        {
            Finish();
        }
    }
}

/*
 * Cutscene action that opens the tournament's special event popup as a UITournamentPopup, switches
 * its play button to the continue state, and finishes right away when DoNotWaitForFinish is set,
 * otherwise when the popup closes.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Tournaments")]
    public class TournamentShowLeaderboardNode : ActionNode, ITournamentNode
    {
		private UITournamentPopup popup;

        protected TournamentPart m_TournamentPart;
		
		public void SetTournament(TournamentPart tournament)
		{
		    m_TournamentPart = tournament;
		}

        public override void Start()
        {
            base.Start();
			ShowPopup();
			if(DoNotWaitForFinish)
			{
				Finish();
			}
		}
		
		private void ShowPopup()
		{
			popup = m_TournamentPart.tournamentItem.GetSpecialEventPopup() as UITournamentPopup;
			
			// If the popup is missing or is of another type, the node force-finishes instead of
			// waiting.
			if(popup == null)
			{
				ForceFinish();
				return;
			}
			
		    popup.OpenWindow();
			popup.SetCompleteCondition();
		    popup.OnCloseWindowAction += OnClosePopupWindow;
		}
		
		public override void ForceFinish()
        {
		 	base.ForceFinish();
		}

		void OnClosePopupWindow()
        {
			popup.OnCloseWindowAction -= OnClosePopupWindow;

			if(!DoNotWaitForFinish)
			{
				Finish();
			}
        }
    }
}

/*
 * Shows the current match-3 tournament scores in a window that three level events open: quitting,
 * the unshuffle finish and the no-moves routine. Init keeps the label in step with every score
 * change, and OnDestroy undoes each subscription.
 */
using UnityEngine;
using TMPro;

using Tournaments.Match3;


namespace Tournaments.UI {
    public class UITournamentLoseScoresSubPart : UIEventWindow {
        [SerializeField]
        protected TMP_Text m_ScoresLabel;
        protected TournamentEventItem m_TournamentItem;
        protected TournamentMatch3TaskLogicPart m_Match3Part;


        public override void Init(SpecialEventItem item) {
            base.Init(item);

            m_TournamentItem = (TournamentEventItem)item;
            m_Match3Part = m_TournamentItem.GetPart<TournamentMatch3TaskLogicPart>();

            m_Match3Part.CurrentScores.OnValueChanged.AddListener(OnScoresChanged);
            m_Match3Part.OnQuitLevel += OpenWindow;
            m_Match3Part.OnUnshuffleFinishLevel += OpenWindow;
            m_Match3Part.OnNoMovesRoutine += OpenWindow;
        }

        public override void OpenWindow() {
            // With zero scores there is nothing to show, so none of the three triggers opens the
            // window.
            if (m_Match3Part.CurrentScores.Value == 0) {
                return;
            }
            base.OpenWindow();
        }

        private void OnDestroy() {
            m_Match3Part.CurrentScores.OnValueChanged.RemoveListener(OnScoresChanged);
            m_Match3Part.OnQuitLevel -= OpenWindow;
            m_Match3Part.OnUnshuffleFinishLevel -= OpenWindow;
            m_Match3Part.OnNoMovesRoutine -= OpenWindow;
        }

        protected virtual void OnScoresChanged(int prevScores, int newScores) {
            m_ScoresLabel.text = newScores.ToString();
        }
    }
}

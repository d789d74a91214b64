/*
 * Shows a short score popup after each tournament match-3 level. Init subscribes to the match-3
 * part's level events. Starting a level rebuilds the score tracker that drives the label.
 * Completing a level opens this window with the rank's goal sprite and the earned scores, and the
 * window closes itself about 1.5 seconds after it has fully opened. OnDestroy removes both
 * subscriptions.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using Tournaments.Match3;


namespace Tournaments.UI {
    public class UITournamentCompleteLevelSubPart : UIEventWindow {
        [SerializeField]
        protected TMP_Text currentScores;
        [SerializeField]
        private Image goalImage;
        [SerializeField]
        private SpriteDataBase goalSprites;
        protected TournamentLoseStreakMatch3TaskLogic m_Match3Part;

        protected ChangingValue<int> scores;
        protected TournamentEventItem m_TournamentItem;
        protected TournamentPart m_TournamentPart;

        public override void Init(SpecialEventItem item) {
            base.Init(item);

            m_TournamentItem = (TournamentEventItem)m_Item;
            m_TournamentPart = m_TournamentItem.GetPart<TournamentPart>();

            m_Match3Part = m_TournamentItem.GetPart<TournamentLoseStreakMatch3TaskLogic>();
            m_Match3Part.OnCompleteLevel += OpenWindow;
            m_Match3Part.OnStartLevel += InitScores;
        }

        protected virtual void InitScores() {
            // The callback writes each new score to the label and ignores the previous value.
            scores = new ChangingValue<int>(m_TournamentPart.Scores, (int prevScores, int newScores) => {
                currentScores.text = newScores.ToString();
            });
        }

        /// <summary>
        /// m_Match3Part is null when Init never ran, so there is nothing to unsubscribe.
        /// </summary>
        private void OnDestroy() {
            if (m_Match3Part == null) {
                return;
            }
            m_Match3Part.OnCompleteLevel -= OpenWindow;
            m_Match3Part.OnStartLevel -= InitScores;
        }

        public override void OpenWindow() {
            base.OpenWindow();
            goalImage.sprite = goalSprites.GetAsset(m_Match3Part.LocalRank);
            // Shows the scores gained in the level with a leading plus, so 120 is shown as +120.
            currentScores.text = "+" + m_Match3Part.Scores;
            StartCoroutine(ShowRoutine());
            MonoSingleton<HUDController>.Instance.HideHUD();
        }

        protected virtual IEnumerator ShowRoutine() {
            yield return new WaitUntil(IsWindowCompletelyOpen);

            yield return new WaitForSeconds(1.5f);

            CloseWindow();
        }
    }
}

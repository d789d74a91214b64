/*
 * Gives one tournament point for each finished level, added in FinishLevelRoutine, which yields
 * nothing and so lets the finish continue at once.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using Tournaments;
using UnityEngine;

namespace Tournaments.Match3
{
    [NodeGroup("Tournament")]

    public class TournamentWinMatch3TaskLogic : Match3TaskLogicEventPart
    {
        private const int WIN_LEVEL_SCORE = 1;
        protected TournamentEventItem m_TournamentEventItem;

        public override void OnInit()
        {
            m_TournamentEventItem = (TournamentEventItem)EventItem;
        }

        public override IEnumerator FinishLevelRoutine()
        {
            // Adds a fixed single point, whatever the level result or score.
            m_TournamentEventItem.AddScores(WIN_LEVEL_SCORE);
            yield break;
        }

        public override void SendRewardsAfterConvert(System.Collections.Generic.List<Match3Level.LevelReward> rewards)
        {
            base.SendRewardsAfterConvert(rewards);
            // Runs the base reward step, then gathers every part of the event item that is a
            // TournamentPart.
            var tournamentParts = m_TournamentEventItem.parts.FindAll(x => x is TournamentPart);
            for (int i = 0; i < tournamentParts.Count; i++)
            {
                var tournamentPart = tournamentParts[i] as TournamentPart;
            }
        }
    }
}

/*
 * Extends the timed building progress node so that the target skin depends on the player's
 * tournament league. A tournament part must be handed in through SetTournament before Start;
 * without one, the node finishes immediately. Otherwise the entry whose league equals the current
 * league supplies ProgressSkin. The inherited Start then progresses the building and waits for its
 * transitions.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Progress building with league skin.
    /// </summary>
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingTournamentLeagueNode : BuildingNode, ITournamentNode
    {
        [Serializable]
        public class BuildingLeagueData
        {
            public int league;
            public string progressSkin;
        }

        #region Fields

        public string tournamentEventKey;
        protected TournamentPart _tournamentPart;
        public List<BuildingLeagueData> buildingLeagueDatas;

        #endregion

        #region ITournamentNode

        public void SetTournament(TournamentPart tournament)
        {
            _tournamentPart = tournament;
        }

        #endregion

        #region BaseMethods

        public override void Start()
        {
            if (_tournamentPart == null)
            {
                Finish();
                return;
            }

            var data = buildingLeagueDatas.Find(x => x.league.Equals(_tournamentPart.NowLeague));
            ProgressSkin = data.progressSkin;
            base.Start();
        }

        #endregion
    }
}

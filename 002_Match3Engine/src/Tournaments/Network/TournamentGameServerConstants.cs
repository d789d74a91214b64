/*
 * Method names for the tournament game-server calls (list, score, leaderboard, score by id,
 * finish, settings); requests must send these strings exactly.
 */
namespace Tournaments.Network
{
    internal class TournamentGameServerConstants
    {
        public const string TOURNAMENTS_GET_TOURNAMENTS = "tournament.list_v2";
        public const string TOURNAMENT_SCORE = "tournament.score_v2";
        public const string TOURNAMENT_LEADER_BOARD = "tournament.lb";
        public const string TOURNAMENT_SCORE_BY_ID = "tournament.score_by_id";
        public const string TOURNAMENT_FINISH = "tournament.finish";
        public const string TOURNAMENT_SETTINGS = "tournament.settings";
    }
}

/*
 * Shared tournament scoring values and names. The array tables are indexed by the caller: bomb
 * score by radius 0 to 3, rainbow score by plain (0) or mixed (1).
 */
namespace Tournaments
{
    public class TournamentConstants
    {
        public const string FLY_EFFECT_MATCH3_NAME = "TournamentScoresSimpleCollectEffect";
        public const int SCORES_BY_ROCKET = 20;
        /// <summary>
        /// As a .NET custom format, a score of 42 becomes "000042".
        /// </summary>
        public const string SIX_SIGNS_FORMAT = "000000";

        public static int[] SCORES_BY_RAINBOW = { 25, 100 };
        public static int[] SCORES_BY_BOMB = { 10, 20, 30, 40 };
        public static int SCORES_BY_LEFT_MOVE = 10;
    }
}

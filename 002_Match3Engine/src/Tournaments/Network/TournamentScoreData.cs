/*
 * Serializable pair of a score type string and an integer value.
 */
namespace Tournaments.Network
{
    [System.Serializable]
    public struct TournamentScoreData
    {
        public string type;
        public int value;
    }
}

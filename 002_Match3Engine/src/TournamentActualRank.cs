/*
 * Asset that turns a leaderboard place into a rank by looking it up in inclusive place ranges.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/TournamentActualRank")]
public class TournamentActualRank : ScriptableObject
{
    public RankData[] rankData;

    public int GetActualRank(int place)
    {
        // Entries are scanned in order and the first range holding the place wins, so with {rank
        // 2, 4..10} place 7 gives 2; with no match the result is 0.
        for (var i = 0; i < rankData.Length; i++)
        {
            if (rankData[i].minPlace <= place && rankData[i].maxPlace >= place)
                return rankData[i].actualRank;
        } 
        return 0;
    }

    [System.Serializable]
    public struct RankData
    {
        public int actualRank;
        public int minPlace;
        public int maxPlace;
    }
}

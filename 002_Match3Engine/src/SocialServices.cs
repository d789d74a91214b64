using System;
using UnityEngine;

/// <summary>
/// Leaderboard and achievements of the device's social platform. Achievement ids are chosen in
/// the game's data (quest nodes), so the enum names none here.
/// </summary>
public static class SocialServices
{
    public const string LEVELS_LEADERBOARD = "levels";

    public enum AchievementIds
    {
    }

    [Serializable]
    public class AchievementData
    {
        public AchievementIds id;

        public string GplayId;

        public AchievementData(AchievementIds achievementId)
        {
            id = achievementId;
            GplayId = achievementId.ToString();
        }
    }

    public static void Init()
    {
        SocialServicesPlatform.Platform.Authenticate();
    }

    public static void PostLevelToLeaderBoard(int level)
    {
        if (!SocialServicesPlatform.IsAuthenticated())
        {
            return;
        }
        SocialServicesPlatform.Platform.ReportScore(level, LEVELS_LEADERBOARD, success =>
        {
            if (!success)
            {
                Debug.LogWarning("Leaderboard score not reported: " + level);
            }
        });
    }

    /// <summary>
    /// Calls back false when the player is not signed in or the platform has no achievements.
    /// </summary>
    public static void ReportAchievement(AchievementIds id, Action<bool> callback)
    {
        if (!SocialServicesPlatform.IsAuthenticated() || !SocialServicesPlatform.Platform.IsAchievementsSupported())
        {
            callback(false);
            return;
        }
        SocialServicesPlatform.Platform.ReportProgress(new AchievementData(id), callback);
    }
}

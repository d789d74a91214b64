/*
 * Public static leaderboard identifier strings for the levels board, one for each mobile platform.
 */
using UnityEngine;

public static class ConstantsSocial
{
    public static string LEADERBOARD_LEVELS_ID_ANDROID = "YOUR_ANDROID_LEADERBOARD_ID";
    public static string LEADERBOARD_LEVELS_ID_IOS = "levels_completed";
}

/*
 * Holds the daily bonus configuration as a ScriptableObject asset: a cutscene name, switches for
 * the old, new and local test bonus systems, circleSize (default 7), and three notification
 * timings in seconds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DailyBonusSettings", menuName = "Settings/DailyBonusSettings")]
public class DailyBonusSettings : ScriptableObject
{
    [Space (10)]
    [Tooltip ("\"QuestObject\" at folder \"ActionsScriptableObjects\"")]
    public string cutsceneName;

    [Header("Old Daily Bonus")]
    public bool oldDailyBonus;

    [Header("for test")]
    public bool activateLocalBonusSystem;

    [Header("New Daily Bonus")]
    public bool newDailyBonus = true;

    [Space (10)]
    public int circleSize = 7;

    [Space (10)]
    [Tooltip ("Фиксированное время (в секундах) когда покажется уведомление DailyBonus{day}Day12")]
    public int offsetFixed = 12 * 60 * 60;

    [Tooltip ("Время (в секундах) от момента последнего логина, когда покажется уведомление DailyBonus{day}Day24")]
    public int offset24 = 24 * 60 * 60;

    [Tooltip ("Минимальная разница (в секундах) между scheduledTime24 и scheduledTimeFixed для показа DailyBonus{day}Day24")]
    public int minOffsetDifference = 2 * 60 * 60;
}

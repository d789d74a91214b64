/// <summary>
/// Kind of a reward. Server rewards name it by its member name ("id", any case).
/// </summary>
public enum RewardType
{
    Coins,
    RandomCoins,
    BoosterHammer,
    BoosterTwoBombs,
    BoosterLightning,
    BoosterDynamiteAndLightning,
    LivesRefill,
    OneLiveRefill,
    UnlimitedLives
}

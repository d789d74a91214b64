/// <summary>
/// Nine booster kinds numbered 0 to 8, with Lightning first and Rocket last.
/// </summary>
public enum BoosterType
{
    Lightning,
    Hammer,
    Bomb,
    Dynamite,
    Warhead,
    TwoBombs,
    DynamiteAndLightning,
    OrangeLighting,
    Rocket
}

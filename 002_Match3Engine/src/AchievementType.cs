/// <summary>
/// Kind of an achievement check node; the game's data names none yet.
/// </summary>
public enum AchievementType
{
}

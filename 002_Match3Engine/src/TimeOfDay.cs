/// <summary>
/// Four parts of the day, declared in order from Morning to Night.
/// </summary>
public enum TimeOfDay
{
    Morning,
    Day,
    Evening,
    Night
}

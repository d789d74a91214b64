/// <summary>
/// Green is pinned to 3, so Blue follows as 4 and no member has the value 2.
/// </summary>
public enum CurveColor
{
    Red,
    Yellow,
    Green = 3,
    Blue
}

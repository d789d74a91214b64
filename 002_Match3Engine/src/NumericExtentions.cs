/// <summary>
/// InRange checks inclusive bounds for ints and doubles, e.g. 5.InRange(1, 5) is true; when from is
/// greater than to, the result is always false.
/// </summary>
public static class NumericExtentions
{
    public static bool InRange(this int value, int from, int to)
    {
        if (value >= from && value <= to) return true;
        return false;
    }

    public static bool InRange(this double value, double from, double to)
    {
        if (value >= from && value <= to) return true;
        return false;
    }
}

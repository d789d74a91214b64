/// <summary>
/// TOP is 1 and BOTTOM is 2, so the default value of 0 matches neither.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

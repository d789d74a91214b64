/// <summary>
/// Numbered from 1; the obsolete TABLET_BANNER still holds 4, so SMART_BANNER is 5.
/// </summary>
public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER,
    RECTANGLE_BANNER,

    [System.Obsolete]
    TABLET_BANNER, //DEPRECATED
    SMART_BANNER
}

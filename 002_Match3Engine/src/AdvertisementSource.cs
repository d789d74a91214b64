/// <summary>
/// The ad network AdvertisementManager plays its ads through.
/// </summary>
public enum AdvertisementSource
{
    Supersonic,
    UnityAds,
    MoPub
}

/*
 * Implements IAdvertisement without showing any ad: every placement reports ready, and both Show
 * overloads immediately report a completed rewarded video to the AdvertisementManager singleton.
 */
using UnityEngine;

public class UnityAds : IAdvertisement
{
    public UnityAds()
	{
	}

    public bool IsReady(string placement="rewardedVideo")
    {
        return true;
    }

    public void Init()
    {
    }

    public void Show()
    {
        MonoSingleton<AdvertisementManager>.Instance.OnRewardedCompleted();
    }

    public void Show(string placement)
    {
        // Only this overload logs the placement name.
        Debug.Log(placement);
        MonoSingleton<AdvertisementManager>.Instance.OnRewardedCompleted();
    }

    public void CacheVideo(string placement= "rewardedVideo")
    {
    }
}

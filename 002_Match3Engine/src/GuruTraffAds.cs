/*
 * Rewarded-video adapter that implements IAdvertisement on top of the GuruTraff SDK. Init must run
 * first. It initialises the SDK, uses the device identifier as the user id, pre-caches three
 * placements and subscribes to SDK events. Those events are forwarded to
 * AdvertisementManager.Instance as completed, failed or closed callbacks. IsReady, Show and
 * CacheVideo fall back to the "rewardedVideo" placement.
 */
using UnityEngine;

using GuruTraffSDK;

public class GuruTraffAds : IAdvertisement
{
    string appKey;

    public bool IsReady(string placement = "rewardedVideo")
    {
        return GuruTraff.IsReadyVideo(placement);
    }

    public void Init()
    {
        appKey = "YOUR_GURUTRAFF_APP_KEY";
        GuruTraff.Initialize(appKey);
        GuruTraff.AppUserId = SystemInfo.deviceUniqueIdentifier;
        GuruTraff.CacheVideo("Quest_Window");
        GuruTraff.CacheVideo("Level_fail");
        GuruTraff.CacheVideo("Extra_life");
        // Each Init call adds these handlers again, so calling it twice would forward every event
        // twice.
        GuruTraff.VideoReceiveReward += GuruTraffEvents_OnVideoReceiveReward;
        GuruTraff.VideoDidFailToLoad += GuruTraffEvents_OnVideoDidFailToLoad;
        GuruTraff.VideoWindowDidClose += GuruTraffEvents_OnVideoWindowDidClose;
        GuruTraff.VideoDidCache += GuruTraffEvents_OnVideoDidCache;
    }

    /// <summary>
    /// Cache completion is received but deliberately does nothing.
    /// </summary>
    private void GuruTraffEvents_OnVideoDidCache(string placement)
    {
    }

    private void GuruTraffEvents_OnVideoWindowDidClose(string obj)
    {
        AdvertisementManager.Instance.OnRewardedAdClose();
    }

    private void GuruTraffEvents_OnVideoDidFailToLoad(string obj, AdError error)
    {
        AdvertisementManager.Instance.OnRewardedFailed();
    }

    private void GuruTraffEvents_OnVideoReceiveReward(string obj)
    {
        AdvertisementManager.Instance.OnRewardedCompleted();
    }

    public void Show()
    {
        GuruTraff.ShowVideo("rewardedVideo");
    }

    /// <summary>
    /// Lets callers show any placement name, including the ones pre-cached in Init.
    /// </summary>
    public void Show(string placement)
    {
        GuruTraff.ShowVideo(placement);
    }

    public void CacheVideo(string placement = "rewardedVideo")
    {
        GuruTraff.CacheVideo(placement);
    }
}

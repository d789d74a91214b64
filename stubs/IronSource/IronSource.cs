// Stand-in for the ironSource mediation Unity plugin. No ad is ever available: showing one fails
// through IronSourceEvents.onRewardedVideoAdShowFailedEvent.
using System;
using UnityEngine;

public class IronSource
{
    private static readonly IronSource _agent = new IronSource();

    public static IronSource Agent
    {
        get { return _agent; }
    }

    public void init(string appKey) { }

    public void setUserId(string userId) { }

    public string getAdvertiserId()
    {
        return string.Empty;
    }

    public bool isRewardedVideoAvailable()
    {
        return false;
    }

    public void showRewardedVideo()
    {
        showRewardedVideo(null);
    }

    public void showRewardedVideo(string placementName)
    {
        IronSourceEvents.RewardedVideoAdShowFailed(new IronSourceError(509, "No ads to show"));
    }
}

public class IronSourceError
{
    /// <summary>
    /// The code and description stay private with no getters, unlike the real class, which exposes
    /// getCode and getDescription.
    /// </summary>
    private readonly int code;
    private readonly string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

public class IronSourcePlacement
{
}

public class IronSourceEvents : MonoBehaviour
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action onRewardedVideoAdClosedEvent;

    internal static void RewardedVideoAdShowFailed(IronSourceError error)
    {
        if (onRewardedVideoAdShowFailedEvent != null)
        {
            onRewardedVideoAdShowFailedEvent(error);
        }
    }
}

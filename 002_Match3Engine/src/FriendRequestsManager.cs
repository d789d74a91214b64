/*
 * Static counters on SaveData.Current.requestData limit friend requests and heart requests; each
 * Track call increments one counter and then saves everything through StorageController.
 */
using Assets.Scripts.Core;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Manager for Friend-Requests custom system,
/// Where you can send "Hearts" or "Gifts" to
/// </summary>
public partial class FriendRequestsManager : MonoSingleton<FriendRequestsManager>
{
    public static int totalSent
    {
        get
        {
            // Each recorded request counts as 5, and without an initialized Facebook SDK the total
            // is 5. Example: requestsSent 0 gives 0 sent and 5 left; requestsSent 1 gives 5 sent,
            // 0 left and CanSend false.
            return FB.IsInitialized ? 5 * SaveData.Current.requestData.requestsSent : 5;
        }
    }
    public static int totalLeft
    {
        get
        {
            return 5 - FriendRequestsManager.totalSent;
        }
    }

    public static bool CanSend
    {
        get
        {
            return FriendRequestsManager.totalLeft > 0;
        }
    }

    /// <summary>
    /// Reduce left requests by 1 and save it
    /// </summary>
    public static void TrackRequest()
    {
        SaveData.Current.requestData.requestsSent++;
        MonoSingleton<StorageController>.Instance.SaveAll();
    }
    
    public static void TrackHeartRequestSent()
    {
        SaveData.Current.requestData.heartRequestsSent++;
        MonoSingleton<StorageController>.Instance.SaveAll();
    }
    
    public static int TotalHeartSent()
    {
        // Same value as Left: 4 minus the heart requests sent, so 3 sent gives 1.
        return 4 - SaveData.Current.requestData.heartRequestsSent;
    }
    
    public static int Left()
    {
        return 4 - SaveData.Current.requestData.heartRequestsSent;
    }
    
    public static bool CanSendHeartRequest()
    {
        return Left() > 0;
    }
}

// Stand-in for the GuruTraff ads SDK. No video is ever ready: showing one fails through VideoDidFailToLoad.
using System;

namespace GuruTraffSDK
{
    public enum AdError
    {
        NoFill
    }

    public static class GuruTraff
    {
        public static string AppUserId { get; set; }

        public static event Action<string> VideoReceiveReward;

        public static event Action<string, AdError> VideoDidFailToLoad;

        public static event Action<string> VideoWindowDidClose;

        public static event Action<string> VideoDidCache;

        public static void Initialize(string appKey) { }

        public static bool IsReadyVideo(string placement)
        {
            return false;
        }

        public static void CacheVideo(string placement) { }

        public static void ShowVideo(string placement)
        {
            if (VideoDidFailToLoad != null)
            {
                VideoDidFailToLoad(placement, AdError.NoFill);
            }
        }

        public static void PurchaseEvent(UnityEngine.Purchasing.Product product) { }
    }
}

// Stand-ins for the device statics: Screen, SystemInfo, SleepTimeout, Caching, Ping, ScreenCapture, Social,
// Gizmos and the editor GUI types. No device: values are fixed (the host may set Screen's size), calls do nothing,
// the player is never signed in to a social platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "00000000000000000000000000000000";

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static string deviceModel
        {
            get { return "Stand-in"; }
        }

        public static int systemMemorySize
        {
            get { return 4096; }
        }
    }

    // Bundles are read from the data folder each time, so nothing is ever cached.
    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }

        public static int expirationDelay { get; set; }

        public static bool IsVersionCached(string url, int version)
        {
            return false;
        }

        public static bool ClearCache()
        {
            return true;
        }
    }

    // No packet is sent (the code pings fixed public addresses): the reply follows Application.internetReachability.
    public sealed class Ping
    {
        public Ping(string address)
        {
            ip = address;
        }

        public string ip { get; }

        public bool isDone
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public int time
        {
            get { return isDone ? 0 : -1; }
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawMesh(Mesh mesh)
        {
        }
    }

    public class GUIContent
    {
        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        /// <summary>
        /// Both Width and Height drop their argument and return an empty option. Unity's option
        /// carries the size for layout.
        /// </summary>
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        string id { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ShowAchievementsUI();
    }

    // No social platform here: the local user is never authenticated and every report fails.
    public class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated
        {
            get { return false; }
        }

        public string id
        {
            get { return "0"; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void ShowAchievementsUI()
        {
        }
    }
}

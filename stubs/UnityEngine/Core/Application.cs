// Stand-in for UnityEngine.Application. The host sets the folders (persistentDataPath, streamingAssetsPath) and
// may set platform, systemLanguage and internetReachability; OpenURL logs the address, other browser and native calls
// do nothing.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Russian = 30,
        Spanish = 34,
        Unknown = 43
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        static string s_PersistentDataPath;

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Unity's persistentDataPath is read-only, but in this stub it can be set, and setting it
        /// reloads PlayerPrefs. By default it is a per-process folder under the system temp path,
        /// and that folder is created again on every read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set
            {
                s_PersistentDataPath = value;
                PlayerPrefs.Reload();
            }
        }

        static string s_DataPath;
        static string s_StreamingAssetsPath;

        // The shipped data folder (002_Match3Engine/Assets), found by walking up from the working and base directories.
        public static string dataPath
        {
            get { return s_DataPath ?? (s_DataPath = FindDataPath()); }
            set { s_DataPath = value; }
        }

        public static string streamingAssetsPath
        {
            get { return s_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets"); }
            set { s_StreamingAssetsPath = value; }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string version { get; set; } = "1.0";

        public static string absoluteURL
        {
            get { return ""; }
        }

        public static int targetFrameRate { get; set; } = -1;

        static bool s_Quitting;

        public static void OpenURL(string url)
        {
            Debug.Log("[Application] OpenURL " + url);
        }

        public static void ExternalEval(string script)
        {
        }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            return false;
        }

        /// <summary>
        /// Unlike Unity, this Quit never ends the process. It only sends OnApplicationQuit the
        /// first time, and later calls do nothing.
        /// </summary>
        public static void Quit()
        {
            if (!s_Quitting)
            {
                s_Quitting = true;
                PlayerLoop.CallAll("OnApplicationQuit");
            }
        }

        static string FindDataPath()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "002_Match3Engine")))
                    {
                        return Path.Combine(dir.FullName, "002_Match3Engine", "Assets");
                    }
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        }

        internal static void Report(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Log)
            {
                Console.Out.WriteLine(condition);
            }
            else
            {
                Console.Error.WriteLine(type + ": " + condition);
            }
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }
}

using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Match3Engine;

public static class AppUtils
{
    public static void OpenLinkInNewTab(string url, bool isfbLink = false)
    {
        if (!isfbLink)
        {
            Application.OpenURL(url);
        }
        else
        {
            bool hasFacebook = CheckPackageAppIsPresent("com.facebook.katana");

            //try to start app
            if (hasFacebook)
            {
                Application.OpenURL("fb://page/FACEBOOK_PAGE_ID");
            }
            else
            {
                Application.OpenURL(url);
            }
        }
    }  

    public static string GetQueryString()
    {
        int questionSignIndex = Application.absoluteURL.IndexOf("?");

        return questionSignIndex == -1 ? string.Empty : Application.absoluteURL.Split('?')[1];
    }

    public static void SendEmail(string email, string subject, string body)
    {
        string mail = string.Format("mailto:{0}?subject={1}&body={2}", email, EscapeURL(subject), EscapeURL(body));
        Application.OpenURL(mail);
    }


    public static string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public static void ShowInviteButton()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidUtils.ShowInviteButton();
#endif
    }

    public static void ShowFacebookIdInWeb()
    {
#if UNITY_WEBGL && !UNITY_EDITOR
        Application.ExternalEval("ShowFacebookId();");
#endif
    }

    public static void ShowInternalIdInWeb(string id)
    {
#if UNITY_WEBGL && !UNITY_EDITOR
        Application.ExternalEval("ShowInternalId(\""+id+"\");");
#endif
    }
    
    private static bool CheckPackageAppIsPresent(string package)
    {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject packages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int len = packages.Call<int>("size");

        for (int i = 0; i < len; i++)
        {
            AndroidJavaObject packageInfoObject = packages.Call<AndroidJavaObject>("get", i);
            string packageName = packageInfoObject.Get<string>("packageName");

            if (packageName.CompareTo(package) == 0)
            {
                return true;
            }
        }

        return false;
    }

    public static string GetGameVersion()
    {
        int bundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;
        return $"{Application.version} ({ResourceManager.GetGeneralSettings().androidVersionCode}) bv={bundleVersion}";
    }

    public static string GetReportIssueMail(int coins, Match3Type match3Type, string match3Key, int level)
    {
        string body = Language.Get("Mail.ReportIssue.Text", "Common");
        string levelInfo = string.Format("{0},Type={1},Key={2}", level.ToString(), match3Type, match3Key);
        
        string filledBody = string.Format(body, GetActualUserId(true), 
            GetOperatingSystem(), 
            GetDeviceModel(), 
            GetGameVersion(), 
            GetRam(),
            GetDeviceId(),
            coins,
            levelInfo);
        
        return filledBody;
    }

    public static string GetRam()
    {
        return string.Format("{0}MB", SystemInfo.systemMemorySize);
    }

    public static string GetActualUserId(bool forAuth)
    {
        return GameServer.Instance.GetActualId;
    }

    public static long GetCurrentUnixTimestampMillis()
    {
        return (long) (DateTime.UtcNow - UnixEpoch).TotalMilliseconds;
    }
    
    public static string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }
    
    public static string GetOperatingSystem()
    {
        return SystemInfo.operatingSystem;
    }

    public static string GetAdvertisingId()
    {
        string advertisingId = AndroidUtils.GetAdvertisingId();
        bool isIdEmpty = string.IsNullOrEmpty(advertisingId);
        
        // если адрес рекламы пустой, то использовать адрес аналетика
        return isIdEmpty ? IronSource.Agent.getAdvertiserId() : advertisingId;
    }
    
    public static string GetInstallReferrer()
    {
        return AndroidUtils.GetInstallReferrer();
    }
    
    public static string GetMobileOSVersion()
    {
        var mobileOSVersion = SystemInfo.operatingSystem;
        var match = _osVersionRegex.Match(mobileOSVersion);
        if (match.Success)
            mobileOSVersion = match.Groups[0].Value;
        return mobileOSVersion;
    }
    
    public static string GetScreenResolutionString()
    {
        return $"{Screen.currentResolution.width} x {Screen.currentResolution.height}";
    }

    public static string GetDeviceId()
    {
        string fakeId = string.Empty; // For wipe user id
        string fakeDeviceId = GlobalStorageController.Instance.LocalStorage.GetFakeDeviceId();
        return !string.IsNullOrEmpty(fakeDeviceId) ? fakeDeviceId : SystemInfo.deviceUniqueIdentifier + fakeId;
    }

    private static Regex _osVersionRegex = new Regex(@"\d+\.\d+(\.\d+)?");
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
}

/*
 * Caches Android device identifiers in static fields. RequestAdvertisingIdAsync asks Unity for the
 * advertising identifier, and its callback stores the result; GetAdvertisingId returns null until
 * that callback has run. GetAndroidOSVersion pulls the version number out of the operating system
 * description string.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public static class AndroidUtils
{
    private static bool _installReferrerReceived = false;
    private static string _installReferrer = null;
    private static string _advertisingId = null;
    private static Application.AdvertisingIdentifierCallback _advertisingIdCallback;

    public static string GetAdvertisingId()
    {
        return _advertisingId;
    }
    
    public static void RequestAdvertisingIdAsync()
    {
        if (_advertisingIdCallback == null)
        {
            // The callback delegate is created once and reused for every later request.
            _advertisingIdCallback = OnGetAdvertisingId;
        }
        Application.RequestAdvertisingIdentifierAsync(_advertisingIdCallback);
    }

    public static string GetInstallReferrer()
    {
        if (!_installReferrerReceived)
        {
            _installReferrerReceived = true;
        }
		
        Debug.LogFormat("GET INSTALL REFERRER {0}", _installReferrer ?? "null");
        return _installReferrer;
    }

    public static string GetAndroidOSVersion()
    {
        string osVersion = SystemInfo.operatingSystem;

        // Example: "Android OS 9.0 / API-28" yields "9.0" and "Android OS 10.0.1 ..." yields
        // "10.0.1"; "Android OS 9 / API-28" does not match, so the whole string is returned.
        Match match = _osVersionRegex.Match(osVersion);
        if (match.Success)
        {
            osVersion = match.Groups[1].Value;
        }
        return osVersion;
    }

    private static void OnGetAdvertisingId(string advertisingId, bool trackingEnabled, string errorMsg)
    {
        _advertisingId = advertisingId;
		Debug.LogFormat("ADVERTISING ID RECEIVED {0}, {1}, {2}", _advertisingId, trackingEnabled, errorMsg);
    }

    /// <summary>
    /// Static field initializers run before any static member is used, so declaring this after the
    /// methods has no effect.
    /// </summary>
    private static Regex _osVersionRegex = new Regex(@"Android OS (\d+\.\d+(\.\d+)?)");
}

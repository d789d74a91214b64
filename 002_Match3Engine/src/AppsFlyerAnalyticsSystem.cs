/*
 * Sends marketing events to the AppsFlyer SDK. Awake reads the disable and logging flags from the
 * analytics settings, and Start, unless disabled, configures the SDK and passes it the device's
 * Android id. Each Track method returns early when disabled, checks the reported count, level or
 * step against a list in the AppsFlyer settings, builds a string dictionary of parameters and
 * sends it, mostly through TrackCustomRichEvent, which also writes a debug log when logging is on.
 * Store purchases are sent only when their Google receipt parses and carries an order id.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.Purchasing;

public class AppsFlyerAnalyticsSystem : MonoBehaviour, IAnalyticsEnable
{
    const string LOG_FORMAT_PARAM = "{0}:{1}\n";
    const string LOG_FORMAT_EVENT = "[Appsflyer]: {0}:\n{1}";

    [SerializeField]
    private string _appsFlyerDevKey;
    [SerializeField]
    private string _appleAppId;
    [SerializeField]
    private string _androidPackageName;
    [SerializeField]
    private bool _debugMode;

    /// <summary>
    /// Scratch buffer for building one log message; it is emptied after each use so lines don't
    /// carry over between events.
    /// </summary>
    private string log = string.Empty;

    public bool Disable { get; set; }
    public bool LogEnabled { get; set; }

    /// <summary>
    /// Read from the shared AnalyticsController on every access, so changed settings take effect on
    /// the next tracking call.
    /// </summary>
    private AnalyticsSettings.AppsFlyerSettings afSettings
    {
        get { return MonoSingleton<AnalyticsController>.Instance.Settings.appsFlyerSettings; }
    }

    private void Awake()
    {
        // Both flags are set in Awake so they are already in place when Start checks Disable.
        Disable = ResourceManager.GetAnalyticsSettings().DisableAppsflyer;
        LogEnabled = ResourceManager.GetAnalyticsSettings().LogEnabledAppsflyer;
    }

    private void Start()
    {
        if (Disable)
            return;

        AppsFlyer.setAppsFlyerKey(_appsFlyerDevKey);
        AppsFlyer.setIsDebug(_debugMode);
        AppsFlyer.setAppID(_androidPackageName);
        AppsFlyer.init(_appsFlyerDevKey);


        // Reads the id through JNI from the current activity's content resolver; see GetAndroidId.
        string android_id = GetAndroidId();
        Debug.Log("APPS FLYER ANDROID ID = " + android_id);
        AppsFlyer.setAndroidIdData(android_id);
    }

    public void TrackPurchase(Product product)
    {
        if (Disable)
            return;
        
        // The price is converted to float and formatted with the invariant culture, so the decimal
        // separator is always a dot: 4.99 becomes "4.99" even on a device whose culture would
        // print "4,99".
        Dictionary<string, string> eventValues = new Dictionary<string, string>
        {
            { "af_revenue", Convert.ToSingle(product.metadata.localizedPrice).ToString(System.Globalization.CultureInfo.InvariantCulture) },
            { "af_content_id", product.definition.id },
            { "af_currency", product.metadata.isoCurrencyCode },
            { "af_quantity", "1" },
        };

        GoogleReceipt receiptObject = GetGoogleReceipt(product);
        // A receipt that fails to parse gives null, and one without an order id counts as a test
        // purchase. Both return without sending anything, so only validated purchases reach the
        // af_purchase event.
        if(receiptObject != null && !receiptObject.IsTestPurchase())
        {
            eventValues.Add("af_validated", "true");
            eventValues.Add("af_receipt_id", receiptObject.TransactionId);
            eventValues.Add("af_order_id", receiptObject.OrderId);
        }
        else
        {
            return;
        }

        AppsFlyer.trackRichEvent("af_purchase", eventValues);
    }

    /// <summary>
    /// Unlike the Product overload, this sends the given values without any receipt check.
    /// </summary>
    public void TrackPurchase(string productId, float revenue, string currency)
    {
        if (Disable)
            return;
        Dictionary<string, string> eventValues = new Dictionary<string, string>
        {
            { "af_revenue", revenue.ToString(System.Globalization.CultureInfo.InvariantCulture) },
            { "af_content_id", productId },
            { "af_currency", currency },
            { "af_quantity", "1" },
        };
        AppsFlyer.trackRichEvent("af_purchase", eventValues);
    }

    public void TrackDepositCount()
    {
        if (Disable)
            return;
        // The total comes from the stored purchase history, so it includes the current purchase
        // only if that purchase is already recorded there.
        int depositCount = MonoSingleton<StorageController>.Instance.IAPHistory.GetTotalDepositsCount();

        if (!afSettings.trackDepositCount.IsDataInList(depositCount))
            return;

        // An event is sent only when the count is in the configured list and the constants give a
        // nonempty name for it; the count travels in the af_level_achieved parameter.
        string eventName = AnalyticsConstants.GetDepositCountEventName(depositCount);

        if (!string.IsNullOrEmpty(eventName))
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>
            {
                { "af_level_achieved", depositCount.ToString() }
            };
            TrackCustomRichEvent(eventName, eventValues);
        }
    }

    public void TrackLevelAchieved(int level)
    {
        if (Disable)
            return;

        if (!ShouldTrackLevel(level))
            return;

        Dictionary<string, string> eventValues = new Dictionary<string, string>
        {
            { "af_level_achieved", level.ToString() }
        };
        // The event name carries the level, so level 25 becomes reached_level_25.
        TrackCustomRichEvent(string.Format("reached_level_{0}", level), eventValues);
    }

    public void TrackRewardedVideoWatched(int rewardedVideoCount)
    {
        if (Disable)
            return;

        if (!afSettings.trackCountRewardedVideo.IsDataInList(rewardedVideoCount))
            return;

        Dictionary<string, string> eventValues = new Dictionary<string, string>
        {
            { "af_param", rewardedVideoCount.ToString() }
        };
        // The count is part of the name, so 3 watched videos give rewarded_video_3_imp.
        TrackCustomRichEvent(string.Format("rewarded_video_{0}_imp", rewardedVideoCount), eventValues);
    }

    public void TrackRetentionDay(int retentionDay)
    {
        if (Disable)
            return;

        if (!afSettings.trackRetentionDay.IsDataInList(retentionDay))
            return;

        Dictionary<string, string> eventValues = new Dictionary<string, string>
        {
            { "af_param", retentionDay.ToString() }
        };
        // Day 7 gives the event name day_7_retention.
        TrackCustomRichEvent(string.Format("day_{0}_retention", retentionDay), eventValues);
    }

    public void TrackSessionsOnInstallDay(int sessionsCouns)
    {
        if (Disable)
            return;

        if (!afSettings.trackSessionsOnInstallDay.IsDataInList(sessionsCouns))
            return;

        Dictionary<string, string> eventValues = new Dictionary<string, string>
        {
            { "af_param", sessionsCouns.ToString() }
        };
        // The event name is fixed; the count that passed the filter appears only in af_param.
        TrackCustomRichEvent("2_sessions_on_install_day", eventValues);
    }
    
    public void TrackCompleteTutorial(int tutorialStep)
    {
        if (Disable)
            return;
        

        if (!afSettings.trackCompleteTutorial.IsDataInList(tutorialStep))
            return;

        Dictionary<string, string> eventValues = new Dictionary<string, string>
        {
            { "af_param", "complete_tutorial" }
        };
        TrackCustomRichEvent("complete_tutorial", eventValues);
        // The controller flag is set only after a step from the configured list has been sent, so
        // steps outside the list leave it unchanged.
        MarketingAnalyticsController.Instance.IsTutorialEnded = true;
    }

    /// <summary>
    /// Tracks the custom event.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="eventValue">Event value. Just 1 by default.</param>
    public void TrackCustomEvent(string eventName, string eventValue = "1")
    {
        if (Disable)
            return;

        // Sends a single string value, unlike the dictionary-based rich events.
        AppsFlyer.trackEvent(eventName, eventValue);

        if (LogEnabled)
        {
            Debug.Log(string.Format(LOG_FORMAT_EVENT, eventName, eventValue));
        }
    }

    /// <summary>
    /// Tracks the custom rich event.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="eventValues">Event values.</param>
    public void TrackCustomRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        if (Disable)
            return;

        AppsFlyer.trackRichEvent(eventName, eventValues);

        if (LogEnabled)
        {
            // Each parameter becomes a key:value line appended to the buffer, which is printed
            // under the event name and then cleared.
            foreach (var value in eventValues)
            {
                log += string.Format(LOG_FORMAT_PARAM, value.Key, value.Value);
            }
            Debug.Log(string.Format(LOG_FORMAT_EVENT, eventName, log));
            log = string.Empty;
        }
    }

    bool ShouldTrackLevel(int level)
    {
        return afSettings.trackReachedLevel.IsDataInList(level);
    }

    /// <summary>
    /// Parse failures are logged and turned into null, so callers get a missing receipt instead of
    /// an exception.
    /// </summary>
    GoogleReceipt GetGoogleReceipt(Product product)
    {
        string receipt = product.receipt;
        GoogleReceipt receiptObject = null;
        try
        {
            receiptObject = new GoogleReceipt(receipt);
        }
        catch(Exception e)
        {
            Debug.LogError("TrackAndroidPurchase parse receipt error: " + e);
        }
        return receiptObject;
    }

    /// <summary>
    /// Uses Unity's Android bridge to reach the current activity and its content resolver, then
    /// calls Settings.Secure.getString for android_id.
    /// </summary>
    string GetAndroidId()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass Secure = new AndroidJavaClass("android.provider.Settings$Secure");
        return Secure.CallStatic<string>("getString", contentResolver, "android_id");
    }
}

/// <summary>
/// Parses a store receipt in three nested layers. The outer JSON gives TransactionID and Payload,
/// the Payload string is itself JSON holding json and signature, and that json string is parsed
/// again for orderId.
/// </summary>
public class GoogleReceipt
{
    public string Payload { get; private set; }
    public string JSON { get; private set; }
    public string Signature { get; private set; }
    public string TransactionId { get; private set; }
    public string OrderId { get; private set; }
    public GoogleReceipt(string receiptString)
    {
        SimpleJSON.JSONNode J = SimpleJSON.JSONNode.Parse(receiptString);
        string store = (string)J["Store"];
        this.TransactionId = (string)J["TransactionID"];
        this.Payload = (string)J["Payload"];

        SimpleJSON.JSONNode J2 = SimpleJSON.JSONNode.Parse(this.Payload);
        this.JSON = (string)J2["json"];
        this.Signature = (string)J2["signature"];

        SimpleJSON.JSONNode J3 = SimpleJSON.JSONNode.Parse((string)J2["json"]);
        this.OrderId = (string)J3["orderId"];
    }
    /// <summary>
    /// An order id that is null or empty marks the purchase as a test.
    /// </summary>
    public bool IsTestPurchase()
    {
        return string.IsNullOrEmpty(OrderId);
    }
}

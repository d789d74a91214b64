using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DevToDev;

namespace DevToDev{
public class DevToDevIntegration : MonoSingleton<DevToDevIntegration>
{   
    //IOS SECTION (PRODUCTION)
    string iosKey = "YOUR_IOS_APP_KEY";
    string iosSecret = "YOUR_IOS_SECRET_KEY";

    //ANDROID SECTION (PRODUCTION)
    string androidKey = "YOUR_ANDROID_APP_KEY";
    string androidSecret = "YOUR_ANDROID_SECRET_KEY";

	string macKey = string.Empty;
	string macSecret =  string.Empty;

    string winKey = string.Empty;
    string winSecret =  string.Empty;

    string wsKey = string.Empty;
    string wsSecret =  string.Empty;

    string webKey = string.Empty;
    string webSecret =  string.Empty;

    string firebaseID = "YOUR_FIREBASE_SENDER_ID";

    void Awake() 
    {
        // The SDK holds delegates to this instance's methods, so it is kept across scene loads.
        DontDestroyOnLoad(this);
	}

	void Start () 
    {
        InitAnalytics ();			
	}

    //initialize the DeviceToken parsing event and its listeners
    public void InitPush()
    {
        if (GameController.PushEnabled == true)
        {
            // Sender ID and handlers are assigned before PushNotificationsEnabled is set below, so
            // they are in place when pushes are switched on.
            DevToDev.PushManager.FirebaseSenderId = firebaseID;
            DevToDev.PushManager.PushReceived = new OnPushReceivedHandler(PushReceived);
            DevToDev.PushManager.PushOpened = new OnPushOpenedHandler(PushOpened);
            DevToDev.PushManager.PushTokenReceived = new OnPushTokenReceivedHandler(PushTokenReceived);
            DevToDev.PushManager.PushTokenFailed = new OnPushTokenFailedHandler(PushTokenFailed);
        }
        // This runs even when pushes are off, so the SDK is explicitly told pushes are disabled.
        DevToDev.PushManager.PushNotificationsEnabled = GameController.PushEnabled;
    }

    //initialize the analytics 
    public void InitAnalytics()
    {
        // When DevToDev is disabled, push handling is skipped too, because InitPush is only
        // reached after this check.
        bool analyticsDisabled = ResourceManager.GetAnalyticsSettings().DisableDevToDev;
        if (analyticsDisabled)
            return;

        //check if analytics activates logs
		bool logEnabled = ResourceManager.GetAnalyticsSettings().LogEnabledDevToDev;
		DevToDev.Analytics.SetActiveLog(logEnabled);

        //init push and its events
        InitPush();

        //validate credentials for analytics initialization
        string appKey = androidKey;
        string appSecret = androidSecret;
#if UNITY_IOS
        appKey = iosKey;
        appSecret = iosSecret;
#elif UNITY_STANDALONE_OSX
        appKey = macKey;
        appSecret = macSecret;
#elif UNITY_STANDALONE_WIN
        appKey = winKey;
        appSecret = winSecret;
#elif UNITY_WSA
        appKey = wsKey;
        appSecret = wsSecret;
#elif UNITY_WEBGL
        appKey = webKey;
        appSecret = webSecret;
#endif
        if (appKey == null || appSecret == null)
            return;
        // Credentials are chosen per build platform. Only null is rejected, so an empty key
        // still reaches Initialize.
        DevToDev.Analytics.Initialize(appKey, appSecret);
    }

    private void PushReceived(IDictionary<string, string> pushAdditionalData)
    {
        Debug.Log("<==Push Received ==>");
        foreach (KeyValuePair<string, string> entry in pushAdditionalData)
        {
            Debug.Log("Key: " + entry.Key + " Value: " + entry.Value);
        }
    }

    private void PushOpened(PushMessage pushMessage, ActionButton actionButton)
    {
        Debug.Log("<==Push Opened ==>");
        Debug.Log(pushMessage.ActionString);
        foreach (KeyValuePair<string, string> entry in pushMessage.AdditionalData)
        {
            Debug.Log("Key: " + entry.Key + " Value: " + entry.Value);
        }
    }

    private void PushTokenReceived(string pushToken)
    {
        Debug.Log("<==Push Token Received ==>");
        Debug.Log(pushToken);

        AnalyticsController.Instance.SetPushToken(pushToken);
    }

    private void PushTokenFailed(string error)
    {
        Debug.Log("<==Push Token Received Error ==>");
        Debug.Log(error);
    }

}
}

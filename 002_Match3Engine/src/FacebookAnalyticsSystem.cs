/*
 * Sends game events to the Facebook SDK. Awake reads the disable, logging and native-event flags
 * from the analytics settings. Most Track methods build a FacebookParams with parameters and an
 * optional value to sum, then pass it with an event type and a number to TrackFacebookEvent. That
 * method asks the marketing settings for a matching event entry and sends only if one is found and
 * yields a nonempty name. TrackPurchase skips that lookup and logs the purchase directly.
 */
using Facebook.Unity;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.Purchasing;

public class FacebookAnalyticsSystem : MonoBehaviour, IAnalyticsEnable
{
    const string LOG_FORMAT_PARAM = "{0}:{1}\n";
    const string LOG_FORMAT_EVENT = "[Facebook]: {0}:\n{1}";
    
    private string log = string.Empty;

    public bool Disable { get; set; }
    /// <summary>
    /// When true, events go out under a standard group name, and the configured custom name moves
    /// into fb_description.
    /// </summary>
    bool UseNativeEvents { get; set; }
    public bool LogEnabled { get; set; }

    private void Awake()
    {
        Disable = ResourceManager.GetAnalyticsSettings().DisableFacebook;
        LogEnabled = ResourceManager.GetAnalyticsSettings().LogEnabledFacebook;
        UseNativeEvents = ResourceManager.GetAnalyticsSettings().facebookAnalyticsSettings.useNativeEvents;
    }

    public void TrackLevelLoaded(int level)
    {
        var parameters = new FacebookParams();
        parameters.fbParameters.Add("fb_level", level);

        TrackFacebookEvent(MarketingAnalyticsSettings.EventType.ReachLevelX, parameters, level);
    }

    public void TrackRewardedVideo(int adsWatchCount)
    {
        var parameters = new FacebookParams();
        parameters.fbParameters.Add("fb_content_id", "1");
        parameters.fbParameters.Add("fb_content_type", "ads");
        parameters.fbParameters.Add("fb_currency", "USD");
        // The watch count is both the summed value and the number that selects the configured
        // event.
        parameters.valueToSum = adsWatchCount;

        TrackFacebookEvent(MarketingAnalyticsSettings.EventType.RewardedVideoX, parameters, adsWatchCount);
    }

    public void TrackInviteXFriends(int friends, int prevFriends)
    {
        return;
    }

    public void TrackTutorialEnded(int tutorialStep)
    {
        var parameters = new FacebookParams();
        parameters.fbParameters.Add("fb_success", "1");

        // The tutorial step selects the event setting, so no event is sent when no setting matches
        // that step.
        TrackFacebookEvent(MarketingAnalyticsSettings.EventType.CompleteTutorial, parameters, tutorialStep);
    }

    public void TrackDayRetention(int day)
    {
        var parameters = new FacebookParams();
        parameters.fbParameters.Add("fb_description", day.ToString());

        // In native mode this fb_description is overwritten with the configured event name.
        TrackFacebookEvent(MarketingAnalyticsSettings.EventType.DayXRetention, parameters, day);
    }
    
    public void TrackBecomeDepositor()
    {
        return;
    }

    public void TrackActiveDepositor()
    {
        return;
    }

    public void TrackSessionsOnInstallDay(int sessions)
    {
        var parameters = new FacebookParams();
        parameters.fbParameters.Add("fb_description", sessions.ToString());

        TrackFacebookEvent(MarketingAnalyticsSettings.EventType.SessionsOnInstallDay, parameters, sessions);
    }

    public void TrackPurchase(Product product)
    {
        if (Disable)
            return;

        var parameters = new FacebookParams();
        parameters.fbParameters.Add("fb_content_id", product.definition.id);

        // Only Disable is checked here; the price goes straight to LogPurchase without an
        // event-settings lookup.
        FB.LogPurchase((float)product.metadata.localizedPrice, product.metadata.isoCurrencyCode, parameters.fbParameters);
    }

    public void TrackDepositsCount(Product product)
    {
        var parameters = new FacebookParams();
        parameters.fbParameters.Add("fb_content_id", product.definition.id);
        parameters.fbParameters.Add("fb_content_type", "deposit");
        parameters.fbParameters.Add("fb_currency", product.metadata.isoCurrencyCode);
        parameters.valueToSum = (float)product.metadata.localizedPrice;

        // The event is chosen by the running total of deposits from the purchase history, while
        // the summed value is this product's price.
        TrackFacebookEvent(MarketingAnalyticsSettings.EventType.DepositCount, parameters, MonoSingleton<StorageController>.Instance.IAPHistory.GetTotalDepositsCount());
    }

    #region Additional methods

    /// <summary>
    /// Disable is checked in the inner overload, so each settings-based event is dropped when
    /// disabled, after the lookup.
    /// </summary>
    void TrackFacebookEvent(MarketingAnalyticsSettings.EventType eventType, FacebookParams fbParameters, int eventValue = 0)
    {
        var settings = ResourceManager.GetAnalyticsSettings().GetMarketingAnalyticsSettings();
        var eventSettings = settings.GetEventSettings(eventType, eventValue);

        // A null result means this type and value are not configured, so nothing is sent.
        if (eventSettings != null)
        {
            TrackFacebookEvent(eventSettings, fbParameters);
        }
    }

    void TrackFacebookEvent(MarketingAnalyticsSettings.EventSettings eventSettings, FacebookParams fbParameters)
    {
        if (Disable)
            return;

        // Non-native mode uses the configured custom name. Native mode maps the group to a
        // standard name, which is empty for unmapped groups and then stops the event.
        string eventName = !UseNativeEvents ? eventSettings.fbEventName : GetFacebookEventGroup(eventSettings.fbEventGroup);

        if (UseNativeEvents)
        {
            // Adds or overwrites fb_description so the custom name is still sent alongside the
            // standard event name.
            if (!fbParameters.fbParameters.ContainsKey("fb_description"))
            {
                fbParameters.fbParameters.Add("fb_description", eventSettings.fbEventName);
            }
            else
            {
                fbParameters.fbParameters["fb_description"] = eventSettings.fbEventName;
            }
        }

        if (!string.IsNullOrEmpty(eventName))
        {
            if (LogEnabled)
            {
                foreach (var fbParam in fbParameters.fbParameters)
                {
                    log += string.Format(LOG_FORMAT_PARAM, fbParam.Key, fbParam.Value);
                }
                // valueToSum is nullable, so events that never set it print an empty value here
                // and pass null as the sum.
                log += string.Format("Value to sum: {0}", fbParameters.valueToSum);
                Debug.Log(string.Format(LOG_FORMAT_EVENT, eventName, log));
                log = string.Empty;
            }
            FB.LogAppEvent(eventName, fbParameters.valueToSum, fbParameters.fbParameters);
        }
    }

    string GetFacebookEventGroup(MarketingAnalyticsSettings.FacebookEventGroup fbEventGroup)
    {
        string groupName;

        switch(fbEventGroup)
        {
            case MarketingAnalyticsSettings.FacebookEventGroup.AchievementUnlocked:
                groupName = "fb_mobile_achievement_unlocked";
                break;
            case MarketingAnalyticsSettings.FacebookEventGroup.ContentView:
                groupName = "fb_mobile_content_view";
                break;
            case MarketingAnalyticsSettings.FacebookEventGroup.InitiateCheckout:
                groupName = "fb_mobile_initiated_checkout";
                break;
            case MarketingAnalyticsSettings.FacebookEventGroup.LevelAchieved:
                groupName = "fb_mobile_level_achieved";
                break;
            case MarketingAnalyticsSettings.FacebookEventGroup.Rate:
                groupName = "fb_mobile_rate";
                break;
            case MarketingAnalyticsSettings.FacebookEventGroup.TutorialCompletion:
                groupName = "fb_mobile_tutorial_completion";
                break;
            case MarketingAnalyticsSettings.FacebookEventGroup.Searched:
                groupName = "fb_mobile_search";
                break;
            default:
                groupName = string.Empty;
                break;
        }

        return groupName;
    }

    JSONObject GetTrackEventPostData(int reason, int userLevel)
    {
        JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("reason", reason);
        data.AddField("level", userLevel);
        return data;
    }

    public class FacebookParams
    {
        /// <summary>
        /// Stays null unless set; in these methods only the rewarded-video and deposit events fill
        /// it.
        /// </summary>
        public float? valueToSum;
        public Dictionary<string, object> fbParameters = new Dictionary<string, object>();
    }
    #endregion
}

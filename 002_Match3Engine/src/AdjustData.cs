/*
 * Snapshots a set of marketing counters and flags held by MarketingAnalyticsController.Instance
 * into a serializable struct and restores them. Update pulls every field from the controller into
 * adjustStats, and Apply pushes each one back the other way. Saved values must be loaded into
 * adjustStats before Apply is called, or the controller gets the struct's defaults.
 */
using UnityEngine;

[System.Serializable]
public class AdjustData : BaseData
{
    /// <summary>
    /// Plain value struct, so the whole set serializes with the containing data object; each field
    /// mirrors one controller property.
    /// </summary>
    [System.Serializable]
    public struct SAdjust
    {
        public int adsWatched;
        public int invitedFriendsCount;
        public int firstEntryTime;
        public int level;
        public bool isTutorialEnded;
        public int sessionsCountOnInstallDay;
        public bool isBecomeDepositor;
        public bool isActiveDepositor;
        public int days;
        public int tutorialStep;
    }

    /// <summary>
    /// Starts with every number zero and every flag false; Apply writes these back unchanged except
    /// for firstEntryTime.
    /// </summary>
    public SAdjust adjustStats = new SAdjust();

    /// <summary>
    /// Reads the controller's current values, so it should run before the object is saved for the
    /// snapshot to be current.
    /// </summary>
    public override void Update()
    {
        adjustStats.adsWatched = MarketingAnalyticsController.Instance.AdsWatchedCount;
        adjustStats.invitedFriendsCount = MarketingAnalyticsController.Instance.InvitedFriendsCount;
        adjustStats.firstEntryTime = MarketingAnalyticsController.Instance.FirstEntryTime;
        adjustStats.level = MarketingAnalyticsController.Instance.Level;
        adjustStats.isTutorialEnded = MarketingAnalyticsController.Instance.IsTutorialEnded;
        adjustStats.sessionsCountOnInstallDay = MarketingAnalyticsController.Instance.SessionsCountOnInstallDay;
        adjustStats.isBecomeDepositor = MarketingAnalyticsController.Instance.IsBecomeDepositor;
        adjustStats.isActiveDepositor = MarketingAnalyticsController.Instance.IsActiveDepositor;
        adjustStats.days = MarketingAnalyticsController.Instance.Days;
        adjustStats.tutorialStep = MarketingAnalyticsController.Instance.TutorialStep;
    }

    public override void Apply()
    {
        MarketingAnalyticsController.Instance.AdsWatchedCount = adjustStats.adsWatched;
        MarketingAnalyticsController.Instance.InvitedFriendsCount = adjustStats.invitedFriendsCount;
        // A zero first entry time means none was stored, so the current time is used instead. A
        // fresh snapshot with firstEntryTime 0 starts the clock at the moment Apply runs, while a
        // stored nonzero value is kept as is.
        MarketingAnalyticsController.Instance.FirstEntryTime = adjustStats.firstEntryTime != 0 ? adjustStats.firstEntryTime : DateTimeUtils.GetCurrentTime();
        MarketingAnalyticsController.Instance.Level = adjustStats.level;
        MarketingAnalyticsController.Instance.IsTutorialEnded = adjustStats.isTutorialEnded;
        MarketingAnalyticsController.Instance.SessionsCountOnInstallDay = adjustStats.sessionsCountOnInstallDay;
        MarketingAnalyticsController.Instance.IsBecomeDepositor = adjustStats.isBecomeDepositor;
        MarketingAnalyticsController.Instance.IsActiveDepositor = adjustStats.isActiveDepositor;
        MarketingAnalyticsController.Instance.Days = adjustStats.days;
        MarketingAnalyticsController.Instance.TutorialStep = adjustStats.tutorialStep;
    }
}

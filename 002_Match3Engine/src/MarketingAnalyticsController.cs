/*
 * Singleton that lasts across scene loads and turns changes in player stats into events for the
 * Facebook and AppsFlyer analytics components on the same GameObject. Most setters store the new
 * value and call the matching Track method when it differs from the value held in
 * StorageController's adjustStats. The setters do not write to that storage, so setting the same
 * unsaved value again fires again. Purchases go to both systems directly, followed by a
 * deposit-count event. The analytics components are fetched in Start, so the tracking setters rely
 * on Start having run.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using DG.Tweening;
using Assets.Scripts.Core;


public class MarketingAnalyticsController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; a later instance's Awake overwrites it.
    /// </summary>
    public static MarketingAnalyticsController Instance;
    public FacebookAnalyticsSystem facebookAnalyticsSystem;
    public AppsFlyerAnalyticsSystem appsFlyerAnalyticsSystem;

    int adsWatchedCount;
    public int AdsWatchedCount
    {
        get { return adsWatchedCount; }
        set{
            adsWatchedCount = value;
            if (StorageController.Instance.data.adjustData.adjustStats.adsWatched != adsWatchedCount)
                TrackRewardedVideo(adsWatchedCount);
        }
    }
    int inviteFriendsCount;
    public int InvitedFriendsCount
    {
        get { return inviteFriendsCount; }
        set
        {
            var prevInviteFriends = InvitedFriendsCount;
            inviteFriendsCount = value;
            if (StorageController.Instance.data.adjustData.adjustStats.invitedFriendsCount != inviteFriendsCount)
                TrackInviteXFriends(inviteFriendsCount,prevInviteFriends);
        }
    }
    int firstEntryTime;
    public int FirstEntryTime{
        get{
            // Zero means unset, so the first read stamps the current time and later reads return
            // that stamp.
            if (firstEntryTime == 0)
                firstEntryTime = DateTimeUtils.GetCurrentTime();
            return firstEntryTime;
        }
        set{ firstEntryTime = value; }
    }
    int level;
    public int Level{
        get { return level;}
        set{
            level = value;
            if (level != StorageController.Instance.data.adjustData.adjustStats.level)
                TrackLevelLoaded(level);
        }
    }
    bool isTutorialEnded;
    public bool IsTutorialEnded
    {
        get { return isTutorialEnded; }
        set
        {
            isTutorialEnded = value;
            if (isTutorialEnded && StorageController.Instance.data.adjustData.adjustStats.isTutorialEnded != isTutorialEnded)
            {
            }
        }
    }
    int sessionsCountOnInstallDay;
    public int SessionsCountOnInstallDay
    {
        get { return sessionsCountOnInstallDay; }
        set
        {
            // Values are kept only while the check on firstEntryTime for days 0 to 1 passes;
            // otherwise the new value is discarded. The check reads the field directly, so it does
            // not trigger the lazy initialisation in FirstEntryTime.
            if (DateTimeUtils.IsTimeBetweenDays(firstEntryTime, 0, 1))
            {
                sessionsCountOnInstallDay = value;
                if (StorageController.Instance.data.adjustData.adjustStats.sessionsCountOnInstallDay != sessionsCountOnInstallDay)
                    TrackSessionsOnInstallDay(sessionsCountOnInstallDay);
            }
        }
    }
    bool isBecomeDepositor;
    public bool IsBecomeDepositor
    {
        get { return isBecomeDepositor; }
        set
        {
            isBecomeDepositor = value;
            if (isBecomeDepositor && StorageController.Instance.data.adjustData.adjustStats.isBecomeDepositor != isBecomeDepositor)
                TrackBecomeDepositor();
        }
    }
    bool isActiveDepositor;
    public bool IsActiveDepositor
    {
        get { return isActiveDepositor; }
        set
        {
            var levelUntilActive = 61;
            // The value is stored only after IsBecomeDepositor was set and while level equals 61
            // exactly; at levels 60 or 62 it is ignored.
            if (isBecomeDepositor && this.level == levelUntilActive)
            {
                isActiveDepositor = value;
                if (isActiveDepositor && StorageController.Instance.data.adjustData.adjustStats.isActiveDepositor != isActiveDepositor)
                    TrackActiveDepositor();
            }
        }
    }
    int days;
    public int Days
    {
        get { return days; }
        set
        {
            days = value;
            if (days != StorageController.Instance.data.adjustData.adjustStats.days)
                TrackDayRetention(days);
        }
    }
    int tutorialStep;
    public int TutorialStep
    {
        get { return tutorialStep; }
        set
        {
            tutorialStep = value;
            // Unlike the other setters, this one checks for missing storage data before comparing.
            if (StorageController.Instance.data != null &&
                tutorialStep != StorageController.Instance.data.adjustData.adjustStats.tutorialStep)
                TrackTutorialEnded(tutorialStep);
        }
    }

    void Awake()
    {
        Instance = this;
        // Applied to a component, Unity keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        facebookAnalyticsSystem = GetComponent<FacebookAnalyticsSystem>();
        appsFlyerAnalyticsSystem = GetComponent<AppsFlyerAnalyticsSystem>();
    }
    void TrackLevelLoaded(int level)
    {
        facebookAnalyticsSystem.TrackLevelLoaded(level);
        appsFlyerAnalyticsSystem.TrackLevelAchieved(level);
    }

    void TrackRewardedVideo(int adsWatchCount)
    {
        facebookAnalyticsSystem.TrackRewardedVideo(adsWatchCount);
        appsFlyerAnalyticsSystem.TrackRewardedVideoWatched(adsWatchCount);
    }

    void TrackInviteXFriends(int friends, int prevFriends)
    {
    }

    void TrackTutorialEnded(int tutorialStep)
    {
        facebookAnalyticsSystem.TrackTutorialEnded(tutorialStep);
        appsFlyerAnalyticsSystem.TrackCompleteTutorial(tutorialStep);
    }

    void TrackDayRetention(int day)
    {
        facebookAnalyticsSystem.TrackDayRetention(day);
        appsFlyerAnalyticsSystem.TrackRetentionDay(day);
    }

    void TrackBecomeDepositor()
    {

    }

    void TrackActiveDepositor()
    {

    }

    void TrackSessionsOnInstallDay(int sessions)
    {
        facebookAnalyticsSystem.TrackSessionsOnInstallDay(sessions);
        appsFlyerAnalyticsSystem.TrackSessionsOnInstallDay(sessions);
    }

    public void TrackPurchase(Product product)
    {
        appsFlyerAnalyticsSystem.TrackPurchase(product);
        facebookAnalyticsSystem.TrackPurchase(product);
        // Every purchase also reports a deposit count to both systems.
        TrackDepositsCount(product);
    }

    public void TrackDepositsCount(Product product)
    {
        facebookAnalyticsSystem.TrackDepositsCount(product);
        appsFlyerAnalyticsSystem.TrackDepositCount();
    }
}

/*
 * Runs rewarded video ads for one ad source chosen by settings and gates each ad type behind a
 * per-type cooldown. Init loads the settings first, then builds the source and seeds one cooldown
 * entry per configured ad type. Show and ForceShow record the requested PlayType in shared state
 * before checking readiness, and the ad source's completion and close callbacks later read that
 * same PlayType to decide what to grant and how to report it. A completed reward stamps the
 * current time for that type, which restarts its cooldown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Match3Engine;

public class AdvertisementManager : MonoSingleton<AdvertisementManager>
{
    public AdvertisementSettings settings;
    public Products.WeightedProductsPack rewards;
    private IAdvertisement advertisementSource;
    public PlayType playType;

    public event Action OnShow;
    public event Action<string> OnShowWithPlacement;
    public event Action OnRewardComplete;
    public List<AdvertisementData.SAdvertisement> advertisements = new List<AdvertisementData.SAdvertisement>();

    private const int REWARDED_LIVES_COUNT = 1;

    public bool AdViewForLivesBeforeLevel { get; set; }

    /// <summary>
    /// Settings must be loaded before the other steps, because both the source choice and the
    /// cooldown list are read from them.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        settings = AssetBundlesLoader.Instance.GetAdvertisementSettingsAsset(null, "AdvertisementSettings");
        rewards = GameController.Instance.ProductsStorage.GetPack<Products.WeightedProductsPack>("Advertisement");
        InitAdvertisementSource();
        FillDefaultList();
    }

    public void InitAdvertisementSource()
    {
        // Only UnityAds and Supersonic are mapped to an implementation here.
        switch (settings.Source)
        {
            case AdvertisementSource.UnityAds:
                advertisementSource = new UnityAds();
                break;
            case AdvertisementSource.Supersonic:
                advertisementSource = new SelectAdvertisementSource();
                break;
        }

        advertisementSource.Init();
        // Plain assignment replaces any existing subscribers, so calling this again rebinds both
        // show events to the new source rather than adding to them.
        OnShow = advertisementSource.Show;
        OnShowWithPlacement = advertisementSource.Show;
    }

    public bool isFilled;

    /// <summary>
    /// Entries are appended in settings order and later looked up by (int)PlayType, so the settings
    /// list must follow the PlayType enum order. Calling this twice appends duplicates after the
    /// first set, and lookups only ever reach the first set.
    /// </summary>
    public void FillDefaultList()
    {
        foreach (var advertisementSettingsItem in settings.advertisementSettings)
        {
            AdvertisementData.SAdvertisement advertisement = new AdvertisementData.SAdvertisement();
            advertisement.time = advertisementSettingsItem.time;
            advertisements.Add(advertisement);
        }
        isFilled = true;
    }

    /// <summary>
    /// Both the source must have an ad ready for the placement mapped to this type and the cooldown
    /// must have passed. For example, with a stored time of 1000 and an interval of 300, this stays
    /// false until the current time reaches 1300.
    /// </summary>
    public bool IsReadyByType(PlayType playType)
    {
        var result = advertisementSource != null && advertisementSource.IsReady(settings.GetPlacement(playType));
        result &= DateTimeUtils.GetCurrentTime() >= advertisements[(int) playType].time + settings.advertisementSettings[(int) playType].time;

        return result;
    }

    /// <summary>
    /// Checks only the cooldown and skips the source's readiness check, so ForceShow can raise the
    /// show event while the source has nothing loaded.
    /// </summary>
    public bool IsReadyByTime(PlayType playType)
    {
        var result = DateTimeUtils.GetCurrentTime() >= advertisements[(int)playType].time + settings.advertisementSettings[(int)playType].time;
        return result;
    }

    public void Show(PlayType type)
    {
        // This is set even when no ad is shown, so a later reward callback reports against the
        // last requested type.
        playType = type;

        if (IsReadyByType(type))
            EventHelper.SafeCall(OnShow);
    }

    public void Show(PlayType type, string placement)
    {
        playType = type;

        if (IsReadyByType(type))
            EventHelper.SafeCall(OnShowWithPlacement, placement);
    }

    /// <summary>
    /// Same flow as Show, but gated by time only.
    /// </summary>
    public void ForceShow(PlayType type)
    {
        playType = type;

        if (IsReadyByTime(type))
            EventHelper.SafeCall(OnShow);
    }

    public void ForceShow(PlayType type, string placement)
    {
        playType = type;

        if (IsReadyByTime(type))
            EventHelper.SafeCall(OnShowWithPlacement, placement);
    }

    /// <summary>
    /// Overwrites the entry for the current playType with the current time, which restarts that
    /// type's cooldown. It is only called after a completed reward.
    /// </summary>
    public void SaveAdvertisement()
    {
        advertisements[(int)playType] = new AdvertisementData.SAdvertisement
        {
            playType = playType,
            time = DateTimeUtils.GetCurrentTime()
        };
    }
    
    /// <summary>
    /// Grants a reward that depends on which ad type was shown. It then counts the view, restarts
    /// the cooldown and raises OnRewardComplete, whatever the type was.
    /// </summary>
    public void OnRewardedCompleted()
    {
        AdParams adParams = new AdParams();
        
        switch (playType)
        {
            case PlayType.OnScene:
                var advertisementPopup = UIMainController.Instance.GetWindow<UIAdvertisementPopup>("AdvertisementPopup");
                if (advertisementPopup)
                {
                    advertisementPopup.OpenPopup();
                }
                break;
            case PlayType.OnGetMoreLives:
                // Set before the GameController check, so the flag turns on even when no lives are
                // added.
                AdViewForLivesBeforeLevel = true;
                if (GameController.HasInstance)
                {
                    GameController.Instance.AddHearts<StandardLives>(REWARDED_LIVES_COUNT);
                    AnalyticsController.Instance.TrackReward("life", REWARDED_LIVES_COUNT, "default", "ads", "none");

                    AnalyticsController.Instance.analyticsDataCollector.productMovementData.SetData("lives", REWARDED_LIVES_COUNT,
                                GameController.Instance.GetLivesAmount<StandardLives>(), "received", "lives_button", "none");
                    AnalyticsController.Instance.ProductMovement();

                    adParams.target = "lives";
                    adParams.end = 1;
                    adParams.rewardType = "lives";
                    adParams.rewardAmount = REWARDED_LIVES_COUNT;
                    adParams.sourceTypeId = "lives_button";
                    // Read after AddHearts, so the reported balance already includes the rewarded
                    // life.
                    adParams.livesBalance = GameController.Instance.GetLivesAmount<StandardLives>();
                    if (AnalyticsController.HasInstance)
                    {
                        AnalyticsController.Instance.TrackAd(adParams);
                    }
                }
                break;
            case PlayType.OnOutOfMoves :
            case PlayType.OnTryAgainLevel :
                 if (GameController.HasInstance) 
                 {
                    GameController.Instance.AddHearts<StandardLives>(REWARDED_LIVES_COUNT);
                    // Builds a group such as "match3_classic" when Match3Type is named Classic.
                    var treasureGroup = string.Format("match3_{0}", LevelLoadController.Match3Type.ToString().ToLower());
                    var sourceType = "ads";
                    AnalyticsController.Instance.TrackReward("life", REWARDED_LIVES_COUNT, treasureGroup, sourceType, LevelLoadController.CurrentLevel, LevelLoadController.LevelKey);

                    AnalyticsController.Instance.analyticsDataCollector.productMovementData.SetData("lives", REWARDED_LIVES_COUNT,
                        GameController.Instance.GetLivesAmount<StandardLives>(), "received", LevelLoadController.CurrentLevel.ToString(), 
                        AnalyticsConstants.GetMatch3LevelSourceTypeId(LevelLoadController.Match3Type, LevelLoadController.LevelKey));
                    AnalyticsController.Instance.ProductMovement();

                    adParams.target = "lives";
                    adParams.end = 1;
                    adParams.rewardType = "lives";
                    adParams.rewardAmount = REWARDED_LIVES_COUNT;
                    adParams.sourceTypeId = "match3";
                    adParams.livesBalance = GameController.Instance.GetLivesAmount<StandardLives>();
                    if (AnalyticsController.HasInstance)
                    {
                        AnalyticsController.Instance.TrackAd(adParams);
                    }
                }
                break;
        }

        if (MarketingAnalyticsController.Instance)
        {
            MarketingAnalyticsController.Instance.AdsWatchedCount++;
        }

        SaveAdvertisement();
        EventHelper.SafeCall(OnRewardComplete);
    }

    /// <summary>
    /// No handling exists here for failed or skipped ads, so their cooldowns are not restarted and
    /// the ad can be offered again at once.
    /// </summary>
    public void OnRewardedFailed()
    {
        
    }

    public void OnRewardedSkipped()
    {

    }

    /// <summary>
    /// Reports the close with a source id that depends on the ad type. Unlike completion, it does
    /// not restart the cooldown.
    /// </summary>
    public void OnRewardedAdClose()
    {
        AdParams adParams = new AdParams();
        adParams.target = "lives";
        adParams.rewardType = "lives";
        adParams.rewardAmount = 1;
        switch (playType)
        {
            case PlayType.OnScene:
                adParams.sourceTypeId = "journal";
                break;
            case PlayType.OnGetMoreLives:
                adParams.sourceTypeId = "default";
                break;
            case PlayType.OnOutOfMoves:
            case PlayType.OnTryAgainLevel:
                adParams.sourceTypeId = "match3";
                break;
        }

        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TrackAdClose(adParams);
        }
        
        // Asks the source to load the next rewarded video, so a later readiness check can pass.
        advertisementSource.CacheVideo("rewardedVideo");
    }
}

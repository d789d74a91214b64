/// <summary>
/// Names of gift packs. Entries containing {0} or {1} are string.Format templates, so for example
/// PACK_DAILY_BONUS formatted with 3 gives "DailyBonus3", and PACK_DAY_N_COMPLETE takes two
/// arguments.
/// </summary>
public static class GiftsConstants
{
    public const string
        PACK_ALL_GIFTS_PACKS   = "AllGiftsPacks",
        PACK_FACEBOOK          = "FacebookGifts",
        PACK_ADS               = "AdsGifts",
        PACK_UNSUPPORTED_ADS   = "AdsUnsupportedGifts",
        PACK_MISSING_FOR_N_DAYS = "MissingFor{0}DaysGifts",
        PACK_DAY_N_COMPLETE     = "{0}Day{1}Reward",
        PACK_CHAPTER_N_COMPLETE = "{0}Reward",
        PACK_DAILY_BONUS        = "DailyBonus{0}",
        PACK_MATCH3_TRAINING    = "Match3Training{0}",
        MATCH3_REWARD_CHEST     = "RewardChestMatch3{0}",
        MATCH3_REWARD_CHEST_UNIC_LEVEL     = "RewardChestMatch3Level{0}",
        INFINITY_LEVEL_GIFT     = "InfinityLevelGift{0}";
    
}

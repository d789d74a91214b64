/// <summary>
/// Analytics event-name strings, kept as compile-time constants and grouped by area. Flat
/// snake_case EVENT_ names sit at the top, followed by nested static classes Ad, Business, Game,
/// General, Match3 and Social, which mostly use space-separated or PascalCase values. The class
/// holds no state and no methods, so callers only read the constants. Because every member is
/// const, each value is copied into any assembly that references it when that assembly is built, so
/// an edited string takes effect there only after a rebuild. Any consumer sees the string value,
/// not the identifier.
/// </summary>
public static class AnalyticsEvents
{
    /// <summary>
    /// The top-level EVENT_ names parallel method names on IAnalyticsSystem, for example
    /// EVENT_BANK_OPEN_MORE and BankOpenMore. AppOpen, SetPushToken, SetUserID, Purchase,
    /// LevelAttempts and ProductMovement have no EVENT_ counterpart here.
    /// </summary>
    public const string EVENT_TUTORIAL_SEQUENCE = "tutor_seq";
    public const string EVENT_BUY_IAP = "BuyIAP";
    public const string EVENT_QUEST = "event_quest";
    public const string EVENT_LOCATION = "location";
    public const string EVENT_CONNECT_TO_FACEBOOK = "fb_connect";
    public const string EVENT_DISCONNECT_FACEBOOK = "fb_disconnect";
    public const string EVENT_RATE_APP = "rate_app";
    public const string EVENT_SHARE = "share";
    public const string EVENT_INVITE = "invite";
    /// <summary>
    /// This has the same value as General.COINS_SPENT, and EVENT_COINS_RECEIVED has the same value
    /// as General.COINS_RECEIVED. Equal string constants compare equal, so nothing that receives
    /// the value can tell which identifier produced it.
    /// </summary>
    public const string EVENT_COINS_SPENT = "coins_spent";
    public const string EVENT_COINS_RECEIVED = "coins_received";
    public const string EVENT_LEVEL_SETUP = "level_setup";
    public const string EVENT_UNSYNC = "unsync";
    public const string EVENT_ASK_LIVES = "ask_lives";
    public const string EVENT_SEND_LIVES = "send_lives";
    public const string EVENT_BALANCE = "balance";
    public const string EVENT_REWARD = "reward";
    public const string EVENT_PUSH_POPUP = "push_popup";
    public const string EVENT_AD = "ad";
    public const string EVENT_AD_CLOSE = "ad_close";
    public const string EVENT_BANK_OPEN = "bank_open";
    public const string EVENT_PIGGY_BANK_PROGRESS = "piggy_bank_progress";
    public const string EVENT_OFFER_SHOW_UP = "offer_show_up";
    public const string EVENT_PIGGY_BANK_PURCHASE = "piggy_bank_purchase";
    public const string EVENT_PARROT_PROGRESS = "parrot_progress";
    public const string EVENT_OFFER_PURCHASE = "offer_purchase";
    public const string EVENT_PARROT_SHOW_UP = "parrot_show_up";
    public const string EVENT_BANK_PURCHASE = "bank_purchase";
    public const string EVENT_BANK_OPEN_MORE = "bank_open_more";

    /// <summary>
    /// All three Ad values contain spaces, unlike the snake_case EVENT_AD and EVENT_AD_CLOSE above,
    /// so the two sets never collide.
    /// </summary>
    public static class Ad
    {
        public const string REWARDED_VIDEO = "Rewarded Video";

        public const string WATCH_AD_FOR_COINS = "Watch Ad For Coins";

        public const string WATCH_AD_FOR_LIFE = "Watch Ad For Life";
    }

    public static class Business
    {
        public const string BUSINESS_BUILD = "Business Build";

        public const string BUSINESS_BUY = "Business Buy";

        public const string BUSINESS_ACTION = "Business Action";
    }

    public static class Game
    {
        public const string BUILDING_CUSTOMIZED = "Building Customized";
    }

    /// <summary>
    /// General mixes naming styles. Most values are space-separated title case, CreateAccount is
    /// PascalCase, and COINS_SPENT and COINS_RECEIVED repeat the snake_case EVENT_ values.
    /// </summary>
    public static class General
    {
        public const string GAME_STARTED = "Game Started";

        public const string ACCOUT_ENTERED = "Accout Entered";

        public const string GAME_LOADED = "Game Loaded";

        public const string SYNCHRONIZATION_DISPLAYED = "Synchronization Displayed";

        public const string PROFILE_BEFORE_SYNCHRONIZATION = "Profile Before Synchronization";

        public const string PROFILE_AFTER_SYNCHRONIZATION = "Profile After Synchronization";

        public const string CREATE_ACCOUNT = "CreateAccount";

        public const string SPECIAL_OFFER_PURCHASE = "Special Offer Purchase";

        /// <summary>
        /// The eight Sync and Mismatch constants form a grid of Sync or Mismatch, by Level or
        /// Coins, by Higher or Lower. Each combination appears exactly once.
        /// </summary>
        public const string SYNC_LOWER_LEVEL_SELECTED = "Sync Lower Level Selected";

        public const string SYNC_HIGHER_LEVEL_SELECTED = "Sync Higher Level Selected";

        public const string SYNC_HIGHER_COINS_SELECTED = "Sync Higher Coins Selected";

        public const string SYNC_LOWER_COINS_SELECTED = "Sync Lower Coins Selected";

        public const string MISMATCH_LOWER_LEVEL_SELECTED = "Mismatch Lower Level Selected";

        public const string MISMATCH_HIGHER_LEVEL_SELECTED = "Mismatch Higher Level Selected";

        public const string MISMATCH_HIGHER_COINS_SELECTED = "Mismatch Higher Coins Selected";

        public const string MISMATCH_LOWER_COINS_SELECTED = "Mismatch Lower Coins Selected";

        public const string GOLD_BALANCE = "Gold Balance";

        public const string GOLD_SPENT = "Gold Spent";

        /// <summary>
        /// Bundle loading has three names: start, end and retry.
        /// </summary>
        public const string START_BUNDLES_LOADING = "Start bundles loading";

        public const string END_BUNDLES_LOADING = "End bundles loading";

        public const string TRY_AGAIN_BUNDLES_LOADING = "Try again bundles loading";

        public const string COINS_SPENT = "coins_spent";

        public const string COINS_RECEIVED = "coins_received";

        public const string TUTORIAL_PROGRESS = "Tutorial progress";
    }

    /// <summary>
    /// Eight actions here come in five variants, one per level kind, for 40 constants. No suffix
    /// maps to Normal, _ADDITIONAL maps to Materials, and _TRAINING, _BUSINESS and _EVENT map to
    /// Training, Business and Event. For example, BUY_BOOSTER_ON_LEVEL_ADDITIONAL is
    /// "BuyBoosterOnMaterialsLevel".
    /// </summary>
    public static class Match3
    {
        public const string PLAY_LEVEL = "PlayNormalLevel";

        public const string PLAY_LEVEL_ADDITIONAL = "PlayMaterialsLevel";

        public const string PLAY_LEVEL_TRAINING = "PlayTrainingLevel";

        public const string PLAY_LEVEL_BUSINESS = "PlayBusinessLevel";

        public const string PLAY_LEVEL_EVENT = "PlayEventLevel";

        public const string LEVEL_LOADED = "Level Loaded";

        /// <summary>
        /// This group is the only five-variant group that uses underscores and leaves out Normal.
        /// The base value is "Level_Complete" and the Materials one is "Level_Materials_Complete".
        /// </summary>
        public const string LEVEL_COMPLETE = "Level_Complete";

        public const string LEVEL_COMPLETE_ADDITIONAL = "Level_Materials_Complete";

        public const string LEVEL_COMPLETE_TRAINING = "Level_Training_Complete";

        public const string LEVEL_COMPLETE_BUSINESS = "Level_Business_Complete";

        public const string LEVEL_COMPLETE_EVENT = "Level_Event_Complete";

        /// <summary>
        /// The identifier says Difficulty but the value says Engagement. For example,
        /// LEVEL_END_DIFFICULTY_EVENT is "CompleteEventLevelEngagement", so search by value when
        /// matching these.
        /// </summary>
        public const string LEVEL_END_DIFFICULTY = "CompleteNormalLevelEngagement";

        public const string LEVEL_END_DIFFICULTY_ADDITIONAL = "CompleteMaterialsLevelEngagement";

        public const string LEVEL_END_DIFFICULTY_TRAINING = "CompleteTrainingLevelEngagement";

        public const string LEVEL_END_DIFFICULTY_BUSINESS = "CompleteBusinessLevelEngagement";

        public const string LEVEL_END_DIFFICULTY_EVENT = "CompleteEventLevelEngagement";

        public const string LEVEL_END_INVENTORY = "CompleteNormalLevelInventory";

        public const string LEVEL_END_INVENTORY_ADDITIONAL = "CompleteMaterialsLevelInventory";

        public const string LEVEL_END_INVENTORY_TRAINING = "CompleteTrainingLevelInventory";

        public const string LEVEL_END_INVENTORY_BUSINESS = "CompleteBusinessLevelInventory";

        public const string LEVEL_END_INVENTORY_EVENT = "CompleteEventLevelInventory";

        public const string LEVEL_COMPLETE_STEPS = "CompleteNormalLevelSteps";

        public const string LEVEL_COMPLETE_STEPS_ADDITIONAL = "CompleteMaterialsLevelSteps";

        public const string LEVEL_COMPLETE_STEPS_TRAINING = "CompleteTrainingLevelSteps";

        public const string LEVEL_COMPLETE_STEPS_BUSINESS = "CompleteBusinessLevelSteps";

        public const string LEVEL_COMPLETE_STEPS_EVENT = "CompleteEventLevelSteps";

        public const string USE_BOOSTER = "UseBoosterNormalLevel";

        public const string USE_BOOSTER_ADDITIONAL = "UseBoosterMaterialsLevel";

        public const string USE_BOOSTER_TRAINING = "UseBoosterTrainingLevel";

        public const string USE_BOOSTER_BUSINESS = "UseBoosterBusinessLevel";

        public const string USE_BOOSTER_EVENT = "UseBoosterEventLevel";

        public const string BUY_BOOSTER_BEFORE_LEVEL = "BuyBoosterBeforeNormalLevel";

        public const string BUY_BOOSTER_BEFORE_LEVEL_ADDITIONAL = "BuyBoosterBeforeMaterialsLevel";

        public const string BUY_BOOSTER_BEFORE_LEVEL_TRAINING = "BuyBoosterBeforeTrainingLevel";

        public const string BUY_BOOSTER_BEFORE_LEVEL_BUSINESS = "BuyBoosterBeforeBusinessLevel";

        public const string BUY_BOOSTER_BEFORE_LEVEL_EVENT = "BuyBoosterBeforeEventLevel";

        public const string BUY_BOOSTER_ON_LEVEL = "BuyBoosterOnNormalLevel";

        public const string BUY_BOOSTER_ON_LEVEL_ADDITIONAL = "BuyBoosterOnMaterialsLevel";

        public const string BUY_BOOSTER_ON_LEVEL_TRAINING = "BuyBoosterOnTrainingLevel";

        public const string BUY_BOOSTER_ON_LEVEL_BUSINESS = "BuyBoosterOnBusinessLevel";

        public const string BUY_BOOSTER_ON_LEVEL_EVENT = "BuyBoosterOnEventLevel";

        /// <summary>
        /// From here on, Match3 holds single constants with no level-kind variants, and LEVEL_PREFS
        /// and LEVEL_ATTEMPTS switch to snake_case.
        /// </summary>
        public const string CURRENT_LEVEL = "Current Level";

        public const string LEVEL_UP = "LevelUp";

        public const string START_PROGRESSION_EVENT = "Start Progression Event";

        public const string END_PROGRESSION_EVENT = "End Progression Event";

        public const string END_LEVEL_MONETIZATION = "End Level Monetization";

        /// <summary>
        /// "Spent Coins" differs from the "coins_spent" values in General and at the top, so these
        /// are separate names despite the similar meaning.
        /// </summary>
        public const string SPENT_COINS = "Spent Coins";

        public const string EARN_COINS = "Earn Coins";

        public const string EARN_LIVES = "Earn Lives";

        /// <summary>
        /// "Buy IAP" differs from EVENT_BUY_IAP's "BuyIAP" only by a space, so the two are distinct
        /// strings.
        /// </summary>
        public const string BUY_IAP = "Buy IAP";

        public const string PLAY_QUEST = "Play Quest";

        public const string COMPLETE_QUEST = "Complete Quest";

        public const string CUSTOMIZE_QUEST = "Customize Quest";

        public const string LOCATION_UNLOCKED = "Location Unlocked";

        public const string LEVEL_PREFS = "level_prefs";

        public const string LEVEL_ATTEMPTS = "level_attempts";
    }

    /// <summary>
    /// Social holds Ask For Lives, Send Lives and Invite names, each in Used, Selected and All
    /// Friends forms, plus two Facebook-connect names and RATE_APP. RATE_APP's "Rate App" is
    /// distinct from "rate_app".
    /// </summary>
    public static class Social
    {
        public const string CONNECT_TO_FACEBOOK_AT_START = "Connect To Facebook At Start";

        public const string CONNECT_TO_FACEBOOK = "Connect To Facebook";

        public const string ASK_FOR_LIVES_USED = "Ask For Lives Used";

        public const string ASK_FOR_LIVES_FRIENDS_SELECTED = "Ask For Lives Friends Selected";

        public const string ASK_FOR_LIVES_ALL_FRIENDS = "Ask For Lives All Friends";

        public const string SEND_LIVES_USED = "Send Lives Used";

        public const string SEND_LIVES_FRIENDS_SELECTED = "Send Lives Friends Selected";

        public const string SEND_LIVES_ALL_FRIENDS = "Send Lives All Friends";

        public const string INVITE_FRIENDS_USED = "Invite Friends Used";

        public const string INVITE_FRIENDS_SELECTED = "Invite Friends Selected";

        public const string INVITE_ALL_FRIENDS = "Invite All Friends";

        public const string RATE_APP = "Rate App";
    }
}

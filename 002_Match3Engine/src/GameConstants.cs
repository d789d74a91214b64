/*
 * Shared constants: settings and data resource names, full asset paths for bundled files, avatar
 * keys and scene names, with no state or methods. Because every member is const, values are fixed
 * when referencing code is built. One constant can be composed from another, as the line-event
 * reward path is.
 */
using UnityEngine;

public static class GameConstants
{
    public const string PATH_TO_AVATARS = "Avatars";

    public const string PATH_TO_REWARD_PREFABS = "RewardPrefabs";

    /// <summary>
    /// Built at compile time from PATH_TO_REWARD_PREFABS, so it reads
    /// "RewardPrefabs/SpecialEventRewards/LineEventRewards" and picks up any change to that base.
    /// </summary>
    public const string PATH_TO_LINE_EVENT_REWARD_PREFABS = PATH_TO_REWARD_PREFABS + "/SpecialEventRewards/LineEventRewards";

    public const string PATH_TO_GENERAL_SETTINGS = "GeneralSettings";

    public const string PATH_TO_CURRENCY_SETTINGS = "CurrencySettings";

    public const string PATH_TO_LIVES_SETTINGS = "LivesSettings";

    public const string PATH_TO_GAME_SETTINGS = "GameSettings";

    public const string PATH_TO_BOOSTER_SETTINGS = "BoosterSettings";

    public const string PATH_TO_SPECIAL_EVENTS_SETTINGS = "SpecialEventsSettings";

    public const string PATH_TO_LEVEL_BOOSTERS_SETTINGS = "LevelBoostersSettingsPack";

    /// <summary>
    /// Unlike the bare names, the _BUNDLES paths start at Assets/Resources and carry a file
    /// extension, the form of a path within the project. This one names the same GameSettings file
    /// as PATH_TO_GAME_SETTINGS.
    /// </summary>
    public const string PATH_TO_GAME_SETTINGS_BUNDLES = "Assets/Resources/GameSettings.asset";

    public const string PATH_TO_ANALYTICS_SETTINGS = "AnalyticsSettings";

    public const string PATH_TO_ADVERTISEMENT_SETTINGS = "AdvertisementSettings";

    public const string PATH_TO_TOOLTIPS = "Tooltips";

    public const string PATH_TO_SCREENSHOTBOT_SETTINGS = "ScreenshotBotSettings";

    public const string PATH_TO_STORE_PRODUCTS = "StoreProductsData";

    public const string PATH_TO_FUE_SETTINGS = "FUESettings";

    public const string PATH_TO_GAME_FUE_SETTINGS = "GameFUESettings";

    /// <summary>
    /// Store products and special offers are .txt files rather than .asset files.
    /// </summary>
    public const string PATH_TO_STORE_PRODUCTS_BUNDLES = "Assets/Resources/StoreProductsData.txt";

    public const string PATH_TO_SPECIAL_OFFERS_BUNDLES = "Assets/Resources/SpecialOffers.txt";

    public const string PATH_TO_LOCATION_ASSET_BUNDLES_SETTINGS = "LocationAssetBundlesSettings";

    public const string PATH_TO_MAILS = "Mails";

    public const string PATH_TO_QUESTS_DATABASE = "QuestsDatabase";

    public const string PATH_TO_ANIMAL_QUEST_DATABASE = "AnimalQuestsDatabase";

    public const string PATH_TO_BUILDING_SETTINGS = "BuildingsSettings";

    public const string PATH_TO_BUSINESS_SETTINGS = "BusinessSettings";

    public const string PATH_TO_SHOP_SETTINGS = "ShopSettings";

    /// <summary>
    /// Nested under Match3, unlike the other settings names.
    /// </summary>
    public const string PATH_TO_TASK_SETTINGS = "Match3/TaskDataBase";

    public const string PATH_TO_LANGUAGE_SETTINGS = "LanguageIconSettings";

    public const string PATH_TO_LANGUAGE_NAME_SETTINGS = "LanguageNameSettings";

    public const string PATH_TO_TRAINING_SETTINGS = "TrainingSettings";

    public const string PATH_TO_PUZZLE_SETTINGS = "PuzzleSettings";

    public const string PATH_TO_MATCH3_SETTINGS = "Match3Settings";

    public const string PATH_TO_SHARING_SETTINGS = "SharingSettings";

    public const string PATH_TO_OG_SHARING_SETTINGS = "OpenGraphSharingSettings";

    public const string PATH_TO_PUZZLE_SPRITE_DATABASE = "PuzzleArtDataBase";

    public const string PATH_TO_SCENE_SETTINGS = "SceneSettings";

    public const string PATH_TO_SCENE_SETTINGS_BUNDLES = "Assets/Resources/SceneSettings.asset";

    public const string PATH_TO_ADDITIONAL_PRODUCTS_DATA = "AdditionalStoreProductsData";

    public const string PATH_TO_LIVES_ART_DATABASE = "LivesArtDatabase";

    /// <summary>
    /// A bundle name in lower case, not a path like its neighbours.
    /// </summary>
    public const string MATCH3_FUE_BUNDLE_NAME = "commonresources";

    public const int CURRENT_SAVE_SERIALIZER_VERSION = 2;

    public const string PATH_TO_DAILY_BONUS_SETTINGS = "DailyBonusSettings";

    #region Avatars

    public const string AVATAR_ID_KEY = "aid";

    /// <summary>Id аватара с Facebook </summary>
    public const int AVATAR_FACEBOOK_ID = -1;

    #endregion

    #region Scenes

    /// <summary>
    /// Scene names, whose values do not always echo the identifier: MAIN_SCENE is "ZooScene" and
    /// START_SCENE is "GameStart".
    /// </summary>
    public const string SPLASH_SCREEN = "SplashScreen";

    public const string START_SCENE = "GameStart";

    public const string MAIN_SCENE = "ZooScene";

    public const string DEMO_MATCH3_SCENE = "DemoMatch3";

    public const string MATCH3_SCENE = "Match3Scene";

    public const string MATCH3_CREATOR_SCENE = "Match3SceneCreator";

    public const string MATCH3_CREATOR_TEST_SCENE = "Match3SceneTester";

    #endregion

    /// <summary>
    /// A lower-case chapter name, unlike the title-case resource names above.
    /// </summary>
    public const string TRAINING_CHAPTER_NAME = "training";
}

/// <summary>
/// Holds shared keys, resource and bundle paths, localization sheet and key names, outside links
/// and numeric settings for the game. It also has three methods that choose key names by
/// environment from the general settings. Most members are compile-time constants. The few static
/// fields and the property are read at run time, and CHAPTERS relies on DEFAULT_CHAPTER being
/// initialized before it.
/// </summary>
public static class Constants
{
	/// <summary>
	/// These are relative folder names, with no "Assets/" prefix or file extension.
	/// PATH_TO_QUEST_ICONS and PATH_TO_JOURNAL_FRIENDS hold the same folder text.
	/// </summary>
	public const string PATH_TO_ACTIONS = "Actions";
	public const string PATH_TO_DIALOGUE_GAME_OBJECTS = "DialogueGO";
	public const string PATH_TO_DIALOGUE_SPRITES = "DialogueSprites";
	public const string PATH_TO_DIALOGUE_PREFABS = "DialoguePrefabs";
	public const string PATH_TO_FUE_PREFABS = "FUEPrefabs";
	public const string PATH_TO_MAIL_ICONS = "MailIcons";
	public const string PATH_TO_MAIL_WINDOWS = "MailWindows";
	public const string PATH_TO_MAIL_SPRITES = "MailSprites";
	public const string PATH_TO_UI_REWARD_PREFABS = "RewardPrefabs";
	public const string PATH_TO_CUSTOMIZATION_SPRITES = "Customization";
	public const string PATH_TO_QUEST_ICONS = "UI/QuestIcons";
	public const string PATH_TO_STORY_PHOTOS = "StoryPhotos";
	public const string PATH_TO_JOURNAL_FRIENDS = "UI/QuestIcons";
	public const string PATH_TO_ANIMAL_AREAS = "AnimalAreas";
	public const string PATH_TO_HISTORICAL_PHOTOS = "HistoricalPhotos";
	public const string PATH_TO_TEXT_STYLES = "TextStyles";
	public const string PATH_TO_TEXT_STYLES_TEMPLATES = "TextStyles/StylesTemplates";
	public const string PATH_TO_UI_AUDIO_CLIPS = "Audio/UI";
	/// <summary>
	/// Unlike the paths around it, this one ends with a slash, so a name can be appended to it
	/// directly.
	/// </summary>
	public const string PATH_TO_UI_BOOSTERS = "UI/Match3/Boosters/";
	public const string PATH_TO_CHARACTER_FOLDER = "Characters";
	public const string PATH_TO_PARTICLE_FOLDER = "Particles";
	public const string PATH_TO_NAVIGATIONPATH = "Navigations/Waypoints";
	public const string PATH_TO_BUBBLE_ICONS =	"UI/BubbleIcons";
	public const string PATH_TO_SCRIPTABLE_ACTIONS = "ActionsScriptableObjects";
	public const string PATH_TO_SHOP_CUTSCENE_ACTIONS = "Shop/Cutscenes";
	public const string PATH_TO_TRAINING_CUTSCENE_ACTIONS = "Training/Cutscenes";
	public const string PATH_TO_PUZZLE_CUTSCENE_ACTIONS = "Puzzle/Cutscenes";
	public const string PATH_TO_CHEST_CUTSCENE_ACTIONS = "Chest";
	public const string CHEST_CUTSCENE_NAME = "ChestFoundCutscene";
	public const string PATH_TO_AREAS_PHOTO = "UI/AreasPhoto";
	public const string PATH_TO_BUSINESS = "Business";
	public const string PATH_TO_BUSINESS_PREFABS = "Business/BusinessPrefabs";
	public const string PHOTO_FILE_PREFIX = "photo_";
	public const string PATH_TO_BUILDING_SCRIPTABLE_OBJECTS = "BuildingInteractScriptableObjects";
	public const string PATH_TO_PASSERS = "PassersData";
	public const string PATH_TO_TEXT_STYLES_SETTINGS = "TextStyleAtlassesSettings";
	public const string PATH_TO_NOTIFICATIONS = "UI/Notifications";

	/// <summary>
	/// Full project paths that start at "Assets/", each naming one .asset file with its extension.
	/// </summary>
	public const string PATH_TO_DEFAULT_LOCKED_CONTENT = @"Assets/SettingsBundles/ContentLockedData/DefaultContent.asset";
	public const string PATH_TO_TRAINING_LOCKED_CONTENT = @"Assets/SettingsBundles/ContentLockedData/TrainingLockedContent.asset";
	public const string PATH_TO_PUZZLE_LOCKED_CONTENT = @"Assets/SettingsBundles/ContentLockedData/PuzzleLockedContent.asset";
	public const string PATH_TO_SPINE_BUNDLES = @"Assets/SettingsBundles/SpineUIData.asset";

	/// <summary>
	/// Bundle folders. Most are project paths under "Assets/", while
	/// PATH_TO_STREAMING_ASSETS_BUNDLES and PATH_TO_ASSETS_BUNDLES_FOLDER are bare folder names.
	/// Only PATH_TO_LOCATION_BUNDLES ends in a slash, and LocationAsset.GetFullPath builds its
	/// prefab path from the same folder text.
	/// </summary>
	public const string PATH_TO_SPRITES_ATLASES = "Assets/Art/Locations/Atlases";
	public const string PATH_TO_LOCATION_BUNDLES = "Assets/Prefabs/Locations/";
	public const string PATH_TO_RESOURCES_BUNDLES = "Assets/Prefabs/ResBundles";
	public const string PATH_TO_SETTINGS_BUNDLES = "Assets/SettingsBundles";
	public const string PATH_TO_STREAMING_ASSETS_BUNDLES = "Bundles";
	public const string PATH_TO_ASSETS_BUNDLES_FOLDER = "AssetBundles";
	public const string PATH_TO_UI_BUNDLES = "Assets/Prefabs/UIBundles";

	
	/// <summary>
	/// Extensions are stored without a leading dot, so joining "map", "." and FILE_EXTENSION_JSON
	/// gives "map.json".
	/// </summary>
	public const string FILE_EXTENSION_PNG = "png";
	public const string FILE_EXTENSION_PREFAB = "prefab";
	public const string FILE_EXTENSION_XML = "xml";
	public const string FILE_EXTENSION_ASSET = "asset";
	public const string FILE_EXTENSION_JSON = "json";

	/// <summary>
	/// All bundle names are lower case. CHARACTER_LOCATIONS_BUNDLE_NAME has a {0} slot, so
	/// string.Format with "chapter1" gives "characters_chapter1". That is the same shape
	/// LoadChapterAssetsBundleTask.CreateTask builds from a prefix and a chapter name.
	/// </summary>
	public const string COMMON_RESOURCES_BUNDLE_NAME = "commonresources";
	public const string CHARACTER_BUNDLE_NAME = "characters";
	public const string COMMON_SETTINGS_BUNDLE_NAME = "settings";
	public const string LEVEL_SETTINGS_BUNDLE_NAME = "settings_levels";
	public const string COMMON_UI_BUNDLE_NAME = "uibundle";
	public const string AUDIO_BUNDLE_NAME = "audio";
	public const string CHARACTER_LOCATIONS_BUNDLE_NAME = "characters_{0}";
	public const string PARTICLE_BUNDLE_NAME = "particles";
	public const string PUZZLE_BUNDLE_NAME = "puzzle";
	public const string UI_MAIN_BUNDLE_NAME = "ui_main";
    public const string EVENTS_BUNDLE_NAME = "events";
    public const string SHARING_BUNDLE_NAME = "sharing";

	public const string CHARACTER_DATA_BASE = "CharacterDataBase";

	public const string FILE_PATH_MAILS = "mails";

	public const string LOCALIZATION_SHEET_COMMON = "Common";
	public const string LOCALIZATION_SHEET_QUESTS = "Quests";
	public const string LOCALIZATION_SHEET_DIALOGUES = "Dialogues";
	public const string LOCALIZATION_SHEET_MAILS = "Mails";
	public const string LOCALIZATION_SHEET_JOURNAL = "Journal";
	public const string LOCALIZATION_SHEET_NOTIFICATIONS = "Notifications";
	public const string LOCALIZATION_SHEET_PHRASES = "Phrases";
	public const string LOCALIZATION_SHEET_BUILDINGS = "Buildings";
	public const string LOCALIZATION_SHEET_MATCH3 = "Match3";
	public const string LOCALIZATION_SHEET_FACEBOOK = "Facebook";
	public const string LOCALIZATION_SHEET_FUE = "FUE";
	public const string LOCALIZATION_SHEET_SPECIAL_OFFERS = "SpecialOffers";
	public const string LOCALIZATION_SHEET_BUSINESS = "Business";
	public const string LOCALIZATION_SHEET_SHOP = "Shop";
	public const string LOCALIZATION_SHEET_TRAINING = "Training";
	public const string LOCALIZATION_SHEET_EVENTS = "Events";
	public const string LOCALIZATION_SHEET_TOURNAMENTS = "Tournaments";
	public const string LOCALIZATION_SHEET_PREDEF = "Predef";

	public const string LOCALIZATION_SERVICE_KEY_PLURAL_FORMS = "plural_forms";

	/// <summary>
	/// Localization keys are dot-separated: a window name, then an item, then an optional part, as
	/// in "SettingsWindow.AboutUs.Text".
	/// </summary>
	public const string LOCALIZATION_KEY_ABOUT_US = "SettingsWindow.AboutUs";
	public const string LOCALIZATION_KEY_ABOUT_US_CONTINUE = "SettingsWindow.AboutUs.Continue";
	public const string LOCALIZATION_KEY_ABOUT_US_TEXT = "SettingsWindow.AboutUs.Text";

	public const string PLAYER_PREFS_IS_PRIVACY_POLICY_SHOWN = "IsPrivacyPolicyShown";
	public const string LOCALIZATION_KEY_PRIVACY_POLICY_BUTTON_NEW_USER = "PrivacyPolicy.ButtonNewUser";
	public const string LOCALIZATION_KEY_PRIVACY_POLICY_BUTTON_OLD_USER = "PrivacyPolicy.ButtonOldUser";
	public const string LOCALIZATION_KEY_PRIVACY_POLICY_MORE_BUTTON = "PrivacyPolicy.MoreButton";

	public const string LOCALIZATION_KEY_PRIVACY_POLICY_TITLE_NEW_USER = "PrivacyPolicy.TitleNewUser";
	public const string LOCALIZATION_KEY_PRIVACY_POLICY_TITLE_OLD_USER = "PrivacyPolicy.TitleOldUser";
	public const string LOCALIZATION_KEY_PRIVACY_POLICY_BODY_NEW_USER = "PrivacyPolicy.BodyNewUser";
	public const string LOCALIZATION_KEY_PRIVACY_POLICY_BODY_OLD_USER = "PrivacyPolicy.BodyOldUser";

	public const string LOCALIZATION_KEY_PRIVACY_POLICY_LINK_WORD_NEW_USER = "PrivacyPolicy.LinkWordNewUser";
	public const string LOCALIZATION_KEY_PRIVACY_POLICY_LINK_WORD_OLD_USER = "PrivacyPolicy.LinkWordOldUser";
	public const string LOCALIZATION_KEY_PRIVACY_POLICY_LINK_WORD1_OLD_USER = "PrivacyPolicy.LinkWord1OldUser";

	public const string BUSINESS_OBJECT_TAG = "Business";
	public const string BUILDINGS_ROOT_GAMEOBJECT_NAME = "Locations";
	public const int CELL_SIZE_HISTORICAL_PHOTO = 128;

	public const float BUILDING_START_PRESS_DURATION = 0.25f;
	public const float BUILDING_END_PRESS_DURATION = 1.15f;

	public const string PLAYER_PREFS_MUTE_MUSIC = "PlayerPrefs.MuteMusic";
	public const string PLAYER_PREFS_MUTE_SOUND = "PlayerPrefs.MuteSound";
    public const string PLAYER_PREFS_LAST_SAVE_DATE = "PlayerPrefs.LastSaveDate";

    public const string USER_INPUT_NAME = "name";

	public const string LINK_MAIL_SUPPORT = "support@studio.example";

	public const string LINK_RATE_US_GOOGLE_PLAY = "https://play.google.com/store/apps/details?id=com.example.zooisland";
	public const string LINK_RATE_US_APP_STORE = "https://itunes.apple.com/us/app/zoo-island/idYOUR_APP_STORE_ID";
	public const string LINK_RATE_US_FACEBOOK = "https://play.google.com/store/apps/details?id=com.example.zooisland";
	public const string LINK_FACEBOOK = "https://www.facebook.com/example-page/";
	public const string LINK_YOUTUBE = "https://www.youtube.com/channel/YOUR_CHANNEL_ID";
	public const string LINK_INSTAGRAM = "https://www.instagram.com/example_account/";
	public const string LINK_TWITTER = "https://twitter.com/example_account/";
	public const string LINK_PRIVACY_POLICY = "https://www.studio.example/privacy-policy";

	public const string FACEBOOK_GROUP_ID = "YOUR_FACEBOOK_GROUP_ID";
	public const string FACEBOOK_APP_LINKS_URL = "https://www.facebook.com/example-page/";
	public const string FACEBOOK_URL = "http://facebook.com/dialog/feed";
	public const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	public const string MAIL_ISSUE_REPORT = "support@studio.example";

	public const string UI_AUDIO_CLIP_NAME_TASK        = "ui_task";
	public const string UI_AUDIO_CLIP_NAME_GET_TASK    = "ui_task_get";

	/// <summary>
	/// POWER_UP, TURNS_REFILL and SPECIAL_OFFER each carry a {0} slot for string.Format, so
	/// POWER_UP with "Hammer" gives "Booster.Hammer". The other analytics names are used as they
	/// stand.
	/// </summary>
	public const string ANALYTICS_ITEM_POWER_UP = "Booster.{0}";
	public const string ANALYTICS_ITEM_LIVES_REFILL = "LivesRefill";
	public const string ANALYTICS_ITEM_TURNS_REFILL = "TurnsRefill.{0}";
	public const string ANALYTICS_ITEM_LIGHTNING = "Lightning";
	public const string ANALYTICS_ITEM_RETURN_LIZARD = "ReturnLizard";
	public const string ANALYTICS_ITEM_SPECIAL_OFFER = "SpecialOffer.{0}";

	public const int CHEST_REWARD_LEVEL_LIMIT = 10;
	/// <summary>
	/// This is a static array rather than a const because C# arrays cannot be const, so its
	/// elements can still be changed at run time.
	/// </summary>
	public static int[] CHEST_REWARD_UNIC_GIFT_LEVELS = new int[3] { 10, 20, 30 };
	public const int CHEST_REWARD_CUTSCENE_TARGET_LEVEL = 10;

	public const string FB_REQUEST_DATA_INVITE = "inv";

	public const string PP = "YOUR_PP_SECRET";
	/// <summary>
	/// DEFAULT_CHAPTER is static rather than const and must stay above CHAPTERS. Static field
	/// initializers run in text order, so moving it below would leave CHAPTERS[0] null.
	/// </summary>
	public static string DEFAULT_CHAPTER = "training";
	public static string TUTORIAL_STEP_1 = "TutorialStep1";
	public static string TUTORIAL_STEP_2 = "TutorialStep2";

	/// <summary>
	/// A property rather than a constant, returning the same fixed key on every read.
	/// </summary>
	public static string PushDisableKey
	{
		get
		{
			return "PushDisable";
		}
	}
	
	/// <summary>
	/// Reads the environment from the general settings on every call. Production gets the "p_"
	/// prefix, Office gets "of_", and any other environment gets the bare name. GetKeyGameToken and
	/// GetKeyGameFakeDeviceId follow the same mapping.
	/// </summary>
	public static string GetKeyGameId()
	{
		switch (ResourceManager.GetGeneralSettings().environment)
		{
			case GeneralSettings.Environment.Production:
				return "p_game_id";
			case GeneralSettings.Environment.Office:
				return "of_game_id";
			default:
				return "game_id";
		}
	}
	
	public static string GetKeyGameToken()
	{
		switch (ResourceManager.GetGeneralSettings().environment)
		{
			case GeneralSettings.Environment.Production:
				return "p_game_token";
			case GeneralSettings.Environment.Office:
				return "of_game_token";
			default:
				return "game_token";
		}
	}
	
	public static string GetKeyGameFakeDeviceId()
	{
		switch (ResourceManager.GetGeneralSettings().environment)
		{
			case GeneralSettings.Environment.Production:
				return "p_fake_device_id";
			case GeneralSettings.Environment.Office:
				return "of_fake_device_id";
			default:
				return "fake_device_id";
		}
	}

	public const string UNAUTHORIZED_SESSION = "UNAUTH";
	public const long SESSION_DISCONNECT_TIME = 600000;
	public const string SESSIONS_HISTORY_KEY = "SESSIONS_HISTORY";

	/// <summary>
	/// The order of this array matters. CreateCharacterTasks walks it from the start and takes the
	/// chapter after the current one by index + 1.
	/// </summary>
	public static string[] CHAPTERS = 
	{
		DEFAULT_CHAPTER,
		"chapter1",
		"chapter2",
		"chapter3",
		"chapter4"
	};
}

/// <summary>
/// Central table of UI keys and settings: mostly string names for windows and popups, plus a few
/// numbers and Spine skeleton asset names. A caller hands over the string value, not the constant's
/// identifier; for example, the shown code passes WINDOW_GAME_UI to UIMainController.GetWindow.
/// Because these are const, each value is copied into every call site at compile time, so a change
/// takes effect only in code compiled against the new value.
/// </summary>
public class UIConstants
{
    /// <summary>
    /// Divided by a sprite's pixelsPerUnit in UIImageWithAnchor: a 50-unit sprite gives a
    /// coefficient of 2, and a 200-unit sprite gives 0.5.
    /// </summary>
    public const int REFERENCE_PIXELS_PER_UNIT = 100;

    /// <summary>
    /// WINDOW_ keys name full windows and screens; several identifiers and values don't match word
    /// for word, so search by value when tracing a window.
    /// </summary>
    public const string WINDOW_UI_ROOT = "UIRoot";
    public const string WINDOW_SCENE_LOADING_SCREEN = "SceneLoadingScreen";
    public const string WINDOW_BUNDLES_LOADING_SCREEN = "BundlesLoadingScreen";
    public const string WINDOW_START_SCREEN = "StartScreen";
    public const string WINDOW_GAME_FUE = "GameFUE";
    /// <summary>
    /// Looked up as a UIGameWindow by the currency, keys and share popups in these files.
    /// </summary>
    public const string WINDOW_GAME_UI = "GameUI";
    public const string WINDOW_MAIN_MENU_PANEL = "MainMenuPanel";
    public const string WINDOW_JOURNAL = "Journal";
    public const string WINDOW_ANIMAL_AREA = "AnimalArea";
    /// <summary>
    /// The value is Match3StartWindow, not the identifier's word order.
    /// </summary>
    public const string WINDOW_STARTMATCH3 = "Match3StartWindow";
    public const string WINDOW_CHARACTER_DIALOGUE = "CharacterDialogue";
    public const string WINDOW_CUSTOMIZE_BUILDING = "CustomizeBuilding";
    public const string WINDOW_CUSTOMIZE_BUILDING_SHOP = "CustomizeBuildingShop";
    public const string WINDOW_BUILD = "BuildWindow";
    public const string WINDOW_TASK_FOR_LEVEL = "TasksForLevel";
    public const string WINDOW_TASK_PANEL = "TaskPanel";
    public const string WINDOW_COMPLETE_LEVEL = "LevelComplete";
    public const string WINDOW_NOT_ENOUGH_KEYS = "NotEnoughKeys";
    public const string WINDOW_OUT_OF_MOVES = "OutOfMoves";
    public const string WINDOW_TIME_UP = "TimeUp";
    public const string WINDOW_QUIT_MATCH3 = "QuitMatch3PopUp";
    public const string WINDOW_TRY_LEVEL_AGAIN = "TryLevelAgain";
    public const string WINDOW_BUY_BOOSTER = "BuyBooster";
    public const string WINDOW_SETTINGS = "Settings";
    public const string WINDOW_BOOSTER_UNLOCKED = "BoosterUnlocked";
    public const string WINDOW_FACEBOOK_BACKGROUND = "FacebookBackground";
    public const string WINDOW_WAIT_BACKGROUND = "WaitBackgroundWindow";
    /// <summary>
    /// The value is ZooShareWindow, unlike the identifier.
    /// </summary>
    public const string WINDOW_SHARE = "ZooShareWindow";
    public const string WINDOW_MATCH3_SHARE = "Match3ShareWindow";
    public const string WINDOW_MATCH3_FB_SHARE = "Match3FBSharingWindow";
    public const string WINDOW_COMIX_INTRO = "IntroComix";

    /// <summary>
    /// POPUP_ keys name popups; as with windows, the values are matched as written and not derived
    /// from the identifiers.
    /// </summary>
    public const string POPUP_DEFAULT = "DefaultPopup";
    public const string POPUP_SPEED_UP = "SpeedUpPopup";
    public const string POPUP_BANK = "BankPopup";
    public const string POPUP_USER_INPUT = "UserInput";
    public const string POPUP_LIVES = "LivesPopup";
    public const string POPUP_MORE_LIVES = "GetMoreLives";
    public const string POPUP_SEND_LIVES = "SendLivesPopup";
    public const string POPUP_ASK_LIVES = "AskLivesPopup";
    public const string POPUP_FB_LOGIN = "FacebookSignIn";
    /// <summary>
    /// The value is LivesInboxPopup, which the identifier doesn't suggest.
    /// </summary>
    public const string POPUP_REQUESTS = "LivesInboxPopup";
    public const string POPUP_LIVES_FULL = "LivesFullPopup";
    public const string POPUP_RECEIVE_KEYS = "ReceiveKeys";
    public const string POPUP_RECEIVE_CURRENCY = "ReceiveCurrencyPopup";
    public const string POPUP_LOST_CONNECTION = "LostConnection";
    public const string POPUP_FUE = "FUE";
    /// <summary>
    /// A separate key from POPUP_FUE; the two values differ only by the Match3 prefix.
    /// </summary>
    public const string POPUP_MATCH3_FUE = "Match3FUE";    
    public const string POPUP_SAVES_RESOLVER = "SavesResolverWindow";
    public const string POPUP_MATCH3_ALICE = "Match3Alice";
    public const string POPUP_AREA_REWARD = "AreaRewardPopup";
    public const string POPUP_ADVERTISEMENT = "AdvertisementPopup";
    public const string POPUP_QUIT_GAME = "QuitGamePopup";
    public const string POPUP_UPDATE_GAME = "UpdatePopup";
    public const string POPUP_MAX_MATCH3_LEVEL = "MaxMatch3LevelPopup";
    public const string POPUP_THANKS_FOR_PURCHASE = "ThanksForPurchasePopup";
    public const string POPUP_RATE_US = "RateUsPopup";
    public const string POPUP_FOLLOW_US = "FollowUsPopup";
    public const string POPUP_COPY_ID = "CopyIDPopup";
    /// <summary>
    /// The value is DailyBonusesPopup, only two letters away from POPUP_DAILY_BONUS's
    /// DailyBonusPopup; they are distinct keys and must not be swapped.
    /// </summary>
    public const string POPUP_PLAY_N_DAYS_STRICK = "DailyBonusesPopup";
    public const string POPUP_DAY_COMPLETE = "DayCompletedRewardPopup";
    public const string POPUP_MAIL = "MailPopup";
    public const string POPUP_ASK_ADS = "AskAdsPopup";
    public const string POPUP_ASK_MOVE_BUSINESS = "AskForMoveBusinessPopup";
    public const string POPUP_BUILDING_PROGRESS = "BuildingProgressPopup";

    public const string POPUP_FRIEND_INFO = "FriendInfoPopup";
    public const string POPUP_SERVICE = "ServicePopup";

    public const string POPUP_TRAINING_SHARE = "TrainingSharePopup";

    public const string POPUP_DAILY_BONUS = "DailyBonusPopup";

    public const string POPUP_PUZZLE = "PuzzlePopup";
    public const string POPUP_CONTENT_LOCKED = "ContentLockedPopup";

    /// <summary>
    /// The value is SimpleRewardPopup, so it shares no words with the identifier.
    /// </summary>
    public const string POPUP_FACEBOOK_REWARD = "SimpleRewardPopup";

    public const string POPUP_CHEST_REWARD = "RewardChestPopup";
    public const string POPUP_CHEST_REWARD_LOCKED = "RewandLockedPopup";

    public const string POPUP_INFINITY_LEVELS = "InfinityLevelsPopup";

    public const string POPUP_REWARD = "RewardPopup";
    public const string POPUP_REWARD_TOOLTIP = "RewardTooltip";

    public const string POPUP_BUSINESS_REWARD = "BusinessRewardPopup";

	/// <summary>
	/// A float rather than a key, so the f suffix is needed for the literal to compile as a float
	/// constant.
	/// </summary>
	public const float QUEUE_OPEN_DELAY = 0.5f;

	/// <summary>
	/// These event keys lack the POPUP_ and WINDOW_ prefixes used elsewhere, so prefix searches
	/// miss them.
	/// </summary>
	public const string SPECIAL_EVENT_POPUP = "SpecialEventPopup";
	public const string SPECIAL_EVENT_INFO_POPUP = "SpecialEventInfoPopup";

	public const string POPUP_SKY_CAKE = "SkyCakePopup";
	public const string POPUP_SKY_CAKE_COMPLETE_PART = "SkyCakeCompleteLevelPart";
	public const string POPUP_SKY_CAKE_TASK_PART = "SkyCakeTaskForLevelPart";
	/// <summary>
	/// The value starts with Event, which keeps it separate from WINDOW_TASK_FOR_LEVEL's
	/// TasksForLevel.
	/// </summary>
	public const string EVENT_WINDOW_TASK_FOR_LEVEL = "EventTasksForLevel";

    public const string POPUP_PIGGY_BANK = "PiggyBankPopup";
    /// <summary>
    /// The value is PiggyBankPart, without the Popup suffix the other piggy bank keys carry.
    /// </summary>
    public const string POPUP_PIGGY_BANK_MATCH3 = "PiggyBankPart";
    public const string POPUP_PIGGY_BANK_HELPER = "PiggyBankHelperPopup";
    public const string POPUP_PIGGY_BANK_CONFIRM = "PiggyBankConfirmPopup";

    public const string POPUP_HALLOWEEN_RECALCULATION = "RecalculationOfBooTicketsPopup";

    public const string POPUP_STREAK = "StreakEventPopup";
    public const string POPUP_STREAK_CONDITION = "StreakConditionPopup";

    public const string POPUP_TOURNAMENT_HELPER = "TournamentHelperPopup";
    public const string POPUP_TOURNAMENT_RESULT = "TournamentResultPopup";

    public const int MISSING_N_DAYS_FREQUENCY = 3;

    /// <summary>
    /// Names of Spine skeleton data assets, each ending in _SkeletonData; CHRISTIE drops the
    /// _UI_SPINE_ASSET suffix its neighbours use.
    /// </summary>
    public const string LISA_UI_SPINE_ASSET = "Pers_vet_1024_SkeletonData";
    public const string DEN_UI_SPINE_ASSET = "Pers_meha_cut_700_SkeletonData";
    public const string CHRISTIE = "christie_SkeletonData";
    public const string DONALD_UI_SPINE_ASSET = "donald_SkeletonData";
    public const string DALBEFEN_UI_SPINE_ASSET = "lemur_SkeletonData";
    public const string CHEST_UI_SPINE_ASSET = "chest_SkeletonData";
}

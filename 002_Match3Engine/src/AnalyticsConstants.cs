/*
 * Maps game enums and reward objects to numeric ids and product id/name pairs for analytics, and
 * holds the string keys, format templates and numeric codes those events carry. Apart from an
 * empty constructor, every member is static, const or a nested type, so no call depends on an
 * instance. Each mapping method takes one value and picks a case with a switch or a type test. It
 * returns fixed constants, falling back to 0 and an empty name, or to the main-level code, when
 * nothing matches. GetProductByReward hands booster rewards to GetProductByBooster, so both return
 * the same pair for a given booster. Two nested classes hold further parameter keys whose names
 * and values largely overlap.
 */
using System.Collections.Generic;

public class AnalyticsConstants
{
	/// <summary>
	/// The constructor does nothing and an instance holds no state; callers reach every member
	/// through the type name.
	/// </summary>
	public AnalyticsConstants()
	{
	}
	/// <summary>
	/// Returns a small analytics id per booster: TwoBombs 1, Lightning 2, DynamiteAndLightning 3,
	/// Hammer 4. Any other BoosterType value, including an integer cast to the enum, falls to
	/// default and yields 0. These ids follow the order of boosterAnalyticsIds, so
	/// GetBoosterId(boosterAnalyticsIds[i]) equals i + 1, and reordering either one breaks that
	/// match.
	/// </summary>
	public static int GetBoosterId(BoosterType type)
	{
		switch (type)
		{
			case BoosterType.TwoBombs:
				return 1;
			case BoosterType.Lightning:
				return 2;
			case BoosterType.DynamiteAndLightning:
				return 3;
			case BoosterType.Hammer:
				return 4;
			default:
				return 0;
		}
	}
	/// <summary>
	/// Maps a soft currency to its analytics index: Coins gives 1 and Keys gives 2. A value that is
	/// neither returns 0 at the negated Keys check before the final return is reached.
	/// </summary>
	public static int GetCurrencyByType(SoftCurrencyType currency)
	{
		if (currency == SoftCurrencyType.Coins)
		{
			return 1;
		}
		if (currency != SoftCurrencyType.Keys)
		{
			return 0;
		}
		return 2;
	}
	/// <summary>
	/// Resolves a reward to a product id and name by runtime type tests, where the first match
	/// wins: coins, then booster, then either lives refill type. A coins reward yields (1, "Gold"),
	/// both lives types yield (2, "Lives"), and a Hammer booster reward yields (11,
	/// "BoosterHammer") via GetProductByBooster. A null reward fails every as and is test and, like
	/// any unlisted reward type, returns the defaults set at the start.
	/// </summary>
	public static KeyValuePair<int, string> GetProductByReward(BaseReward reward)
	{
		// Default key 0 lies outside the product ids 1 to 15 defined below, so it marks an
		// unmapped reward.
		int key = 0;
		string value = string.Empty;
		CoinsReward coinsReward;
		BoosterReward boosterReward;
		// The as-cast yields null instead of throwing on a type mismatch, so each branch both
		// tests and captures the typed reward in one step.
		if ((coinsReward = (reward as CoinsReward)) != null)
		{
			key = AnalyticsConstants.GS_PRODUCT_GOLD_ID;
			value = AnalyticsConstants.GS_PRODUCT_GOLD;
		}
		else if ((boosterReward = (reward as BoosterReward)) != null)
		{
			// An unmapped booster type comes back from GetProductByBooster as key 0 with an empty
			// name and is passed through unchanged.
			KeyValuePair<int, string> productByBooster = AnalyticsConstants.GetProductByBooster(boosterReward.GetBoosterType());
			key = productByBooster.Key;
			value = productByBooster.Value;
		}
		else if (reward is LivesRefillReward || reward is OneLiveRefillReward)
		{
			key = AnalyticsConstants.GS_PRODUCT_LIVES_ID;
			value = AnalyticsConstants.GS_PRODUCT_LIVES;
		}
		return new KeyValuePair<int, string>(key, value);
	}
	/// <summary>
	/// Chooses the movement source type id from the match-3 mode: Additional gives 2, Training 16
	/// and Business 17. Default and any other value fall back to the main-level id 1, so a new
	/// Match3Type member reports as a main level until a case is added here.
	/// </summary>
	public static int GetMovementSourceId(Match3Engine.Match3Type type)
	{
		switch (type)
		{
			case Match3Engine.Match3Type.Additional:
				return AnalyticsConstants.GS_MOVEMENT_SOURCE_TYPE_ANIMAL_LEVEL;
			case Match3Engine.Match3Type.Training:
				return AnalyticsConstants.GS_MOVEMENT_SOURCE_TYPE_TRAINING_LEVEL;
			case Match3Engine.Match3Type.Business:
				return AnalyticsConstants.GS_MOVEMENT_SOURCE_TYPE_BUSSINES_LEVEL;
			default:
				return AnalyticsConstants.GS_MOVEMENT_SOURCE_TYPE_MAIN_LEVEL;
		}
	}
	/// <summary>
	/// Maps a booster to its product pair: TwoBombs (8, "BoosterTwoBombs"), Lightning (9,
	/// "BoosterLightning"), DynamiteAndLightning (10, ...) and Hammer (11, "BoosterHammer"). With
	/// no default case, an unlisted value leaves the initial key 0 and empty name. These product
	/// ids differ from the 1 to 4 ids of GetBoosterId for the same boosters, so the two methods are
	/// not interchangeable.
	/// </summary>
	public static KeyValuePair<int, string> GetProductByBooster(BoosterType boosterType)
	{
		int key = 0;
		string value = string.Empty;
		switch (boosterType)
		{
			case BoosterType.Hammer:
				key = AnalyticsConstants.GS_PRODUCT_BOOSTER_HAMMER_ID;
				value = AnalyticsConstants.GS_PRODUCT_BOOSTER_HAMMER;
				break;
			case BoosterType.TwoBombs:
				key = AnalyticsConstants.GS_PRODUCT_BOOSTER_TWO_BOMBS_ID;
				value = AnalyticsConstants.GS_PRODUCT_BOOSTER_TWO_BOMBS;
				break;
			case BoosterType.Lightning:
				key = AnalyticsConstants.GS_PRODUCT_BOOSTER_LIGHTING_ID;
				value = AnalyticsConstants.GS_PRODUCT_BOOSTER_LIGHTING;
				break;
			case BoosterType.DynamiteAndLightning:
				key = AnalyticsConstants.GS_PRODUCT_BOOSTER_DYNAMITE_AND_LIGHTING_ID;
				value = AnalyticsConstants.GS_PRODUCT_BOOSTER_DYNAMITE_AND_LIGHTING;
				break;
		}
		return new KeyValuePair<int, string>(key, value);
	}
	/// <summary>
	/// Maps a soft currency to its product pair. Coins gives (1, "Gold"), the same pair
	/// GetProductByReward uses for coin rewards, and Keys gives (4, "Keys"). Any other currency
	/// skips both assignments and returns the starting key 0 with an empty name.
	/// </summary>
	public static KeyValuePair<int, string> GetProductByCurrency(SoftCurrencyType type)
	{
		int key = 0;
		string value = string.Empty;
		if (type != SoftCurrencyType.Coins)
		{
			if (type == SoftCurrencyType.Keys)
			{
				key = AnalyticsConstants.GS_PRODUCT_KEYS_ID;
				value = AnalyticsConstants.GS_PRODUCT_KEYS;
			}
		}
		else
		{
			key = AnalyticsConstants.GS_PRODUCT_GOLD_ID;
			value = AnalyticsConstants.GS_PRODUCT_GOLD;
		}
		return new KeyValuePair<int, string>(key, value);
	}
	/// <summary>
	/// Picks the level type id: Training gives 10 and Business gives 11, while other values,
	/// Default included, give the main id 8.
	/// </summary>
	public static int GetLevelTypeId(Match3Engine.Match3Type type)
	{
		switch (type)
		{
			case Match3Engine.Match3Type.Additional:
				return AnalyticsConstants.GS_LEVEL_TYPE_ID_MAIN;
			case Match3Engine.Match3Type.Training:
				return AnalyticsConstants.GS_LEVEL_TYPE_ID_TRAINING;
			case Match3Engine.Match3Type.Business:
				return AnalyticsConstants.GS_LEVEL_TYPE_ID_BUSSINES;
			default:
				return AnalyticsConstants.GS_LEVEL_TYPE_ID_MAIN;
		}
	}
	/// <summary>
	/// Returns the deposit event name for a deposit count. 1 gives "1_st_deposit", 2 gives
	/// "2_nd_deposit", and every other count, including 0 and negatives, gives null. Callers must
	/// check for null before sending the result as an event name.
	/// </summary>
	public static string GetDepositCountEventName(int depositCount)
	{
		string result = string.Empty;
		if (depositCount != 1)
		{
			if (depositCount != 2)
			{
				result = null;
			}
			else
			{
				result = AnalyticsConstants.AF_2_ND_DEPOSIT;
			}
		}
		else
		{
			result = AnalyticsConstants.AF_1_ST_DEPOSIT;
		}
		return result;
	}
	/// <summary>
	/// Replaces the default mode's name with "main" and passes any other id through unchanged. The
	/// comparison target is Match3Type.Default.ToString(), the enum member's name. string.Equals
	/// compares ordinally and case-sensitively, so a differently cased spelling is returned as is.
	/// The argument must not be null, because Equals is called on it as an instance method and
	/// would throw NullReferenceException.
	/// </summary>
	public static string GetMatch3SourceTypeID(string source_type_id)
	{
		return (!source_type_id.Equals(Match3Engine.Match3Type.Default.ToString())) ? source_type_id : AnalyticsConstants.PARAM_MAIN;
	}
	/// <summary>
	/// Does the same substitution as GetMatch3SourceTypeID but tests the enum value instead of its
	/// name. Default yields "main", and every other mode returns levelSourceTypeId exactly as
	/// given, null included.
	/// </summary>
	public static string GetMatch3LevelSourceTypeId(Match3Engine.Match3Type match3Type, string levelSourceTypeId)
	{
		return (match3Type != Match3Engine.Match3Type.Default) ? levelSourceTypeId : AnalyticsConstants.PARAM_MAIN;
	}
	/// <summary>
	/// Booster order for analytics indexing: position i corresponds to GetBoosterId value i + 1. As
	/// a public static array it is one shared instance whose elements any code can reassign at
	/// runtime.
	/// </summary>
	public static BoosterType[] boosterAnalyticsIds = new BoosterType[]
	{
		BoosterType.TwoBombs,
		BoosterType.Lightning,
		BoosterType.DynamiteAndLightning,
		BoosterType.Hammer
	};
	/// <summary>
	/// Six fruit analytics ids, 0 to 5, in which each entry equals its own index. Like
	/// boosterAnalyticsIds, it is a single shared array.
	/// </summary>
	public static int[] fruitsAnalyticsIds = new int[]
	{
		0,
		1,
		2,
		3,
		4,
		5
	};
	/// <summary>
	/// Event parameter keys begin here. The values are the literal strings sent, and several values
	/// repeat under different names, so editing one constant does not change its twins.
	/// </summary>
	public const string PARAM_NONE = "none";
	public const string DEFAULT_KEY = "";
	/// <summary>
	/// Holds the same text as GS_PRODUCT_MATERIALS further down, but the two are separate
	/// constants.
	/// </summary>
	public const string MATERIALS_KEY = "Materials";
	public const string ISO_CODE_USD = "USD";
	public const string PARAM_TYPE = "type";
	public const string PARAM_NEW_DEPOSITOR = "new_depositor";
	public const string PARAM_IS_DEPOSITOR = "is_depositor";
	public const string PARAM_LEVEL_ID = "level_id";
	public const string PARAM_LEVEL_MAT_ID = "level_mat_id";
	public const string PARAM_SOURCE_TYPE_ID = "source_type_id";
	public const string PARAM_SOURCE_ID = "source_id";
	/// <summary>
	/// Templates containing {0} are filled with string.Format; for example,
	/// string.Format(PARAM_PRE_CURR, 1) produces "pre_curr1". Formatting such a template with no
	/// argument throws FormatException.
	/// </summary>
	public const string PARAM_PRE_CURR = "pre_curr{0}";
	public const string PARAM_POST_CURR = "post_curr{0}";
	public const string PARAM_PRE_BOOST = "pre_boost{0}";
	public const string PARAM_POST_BOOST = "post_boost{0}";
	public const string PARAM_FRIENDS = "friends";
	public const string PARAM_PURCHASE_NAME = "purchase_name";
	public const string PARAM_PRICE = "price";
	/// <summary>
	/// Holds the same text as PARAM_BOOSTER_FORMAT below.
	/// </summary>
	public const string PARAM_BOOSTER = "booster_{0}";
	public const string PARAM_COINS_SPENT = "coins_spent";
	public const string PARAM_COINS_RECEIVED = "coins_received";
	public const string PARAM_CATEGORY = "category";
	public const string PARAM_ITEM_ID = "item_id";
	public const string PARAM_COINS_BALANCE = "coins_balance";
	/// <summary>
	/// Textual product movement actions, separate from the numeric GS_PRODUCT_ACTION codes further
	/// down.
	/// </summary>
	public const string PARAM_PRODUCT_MOVEMENT_ACTION_SPEND = "spend";
	public const string PARAM_PRODUCT_MOVEMENT_ACTION_TRANSACTION = "transaction";
	public const string PARAM_PRODUCT_MOVEMENT_ACTION_RECEIVED = "received";
	public const string PARAM_PRODUCT_MOVEMENT_ACTION_REWARDED = "rewarded";
	public const string PARAM_BUY = "buy";
	public const string PARAM_FIRST_LOGIN = "first_login";
	public const string PARAM_LOCATION_ID = "location_id";
	public const string PARAM_ACTION_ID = "action_id";
	/// <summary>
	/// The old and new keys record values before and after a change. The currency pair keeps {0}
	/// before its suffix, so string.Format(PARAM_CURRENCY_OLD, 2) gives "currency2_last".
	/// </summary>
	public const string PARAM_LEVEL_ID_OLD = "level_last";
	public const string PARAM_LEVEL_MAT_ID_OLD = "level_mat_id_last";
	public const string PARAM_LEVEL_ID_NEW = "level_new";
	public const string PARAM_LEVEL_MAT_ID_NEW = "level_mat_id_new";
	public const string PARAM_CURRENCY_OLD = "currency{0}_last";
	public const string PARAM_CURRENCY_NEW = "currency{0}_new";
	public const string PARAM_UNSYNC_COINS = "unsync_coins";
	public const string PARAM_UNSYNC_LEVEL_MAIN = "unsync_level_main";
	/// <summary>
	/// Three similar currency templates exist: "cur_bal{0}", "cur_spent{0}" and, later,
	/// PARAM_CURRENCY_BALANCE "curr_bal{0}" spelled with two r's. They produce different keys and
	/// are not interchangeable.
	/// </summary>
	public const string PARAM_CURRENCY = "cur_bal{0}";
	public const string PARAM_CURRENCY_SPENT = "cur_spent{0}";
	public const string PARAM_LIVES_BALANCE = "lives_balance";
	public const string PARAM_TASK_ID = "task_id";
	public const string PARAM_TASK_TYPE = "task_type";
	public const string PARAM_TASK_ACTION_ID = "task_action_id";
	public const string PARAM_CURRENCY_BALANCE = "curr_bal{0}";
	public const string PARAM_LOCATION_UNLOCKED = "location_unlocked";
	public const string PARAM_PASSED = "passed";
	public const string PARAM_MAIN_QUEST = "main_quest";
	public const string PARAM_SELECTED = "selected";
	public const string PARAM_TUTORIAL_STEP_ID = "tutorial_step_id";
	public const string PARAM_TUTORIAL_STEP_DIALOG_ACTION = "dialog_action";
	public const string PARAM_TUTORIAL_DIALOG_SKIP = "skip";
	public const string PARAM_TUTORIAL_DIALOG_CONTINUE = "continue";
	/// <summary>
	/// Tutorial step ids come in consecutive start and finish pairs (1 and 2, 14 and 15, 1005 and
	/// 1006, 2005 and 2006), while the puzzle popup step 2017 stands alone.
	/// </summary>
	public const int TUTORIAL_STEP_PRELOADER_START = 1;
	public const int TUTORIAL_STEP_PRELOADER_FINISH = 2;
	public const int TUTORIAL_STEP_OPEN_JOURNAL_START = 14;
	public const int TUTORIAL_STEP_OPEN_JOURNAL_FINISH = 15;
	public const int TUTORIAL_STEP_FUE_SCHOOL_START = 1005;
	public const int TUTORIAL_STEP_FUE_SCHOOL_FINISH = 1006;
	public const int TUTORIAL_STEP_FUE_PUZZLE_START = 2005;
	public const int TUTORIAL_STEP_FUE_PUZZLE_FINISH = 2006;
	public const int TUTORIAL_STEP_FUE_PUZZLE_POPUP = 2017;
	/// <summary>
	/// Formatting with a level value, for example 3, gives "level_started_3".
	/// </summary>
	public const string TUTORIAL_LEVEL_STARTED = "level_started_{0}";
	public const string LOCATION_ACTION_OPENED = "opened";
	public const string LOCATION_ACTION_RESTORED = "restored";
	public const string PARAM_SCREEN_SOURCE = "screen_source";
	public const string PARAM_SCREEN_ID = "screen_id";
	public const string PARAM_TRIGGERED_BY = "trig_by";
	public const string PARAM_STARS = "stars";
	public const string PARAM_STORE_PROCEED = "store_proceed";
	/// <summary>
	/// Share event values: the two screen source templates each take one {0} argument, while the
	/// default screen source and trigger values are used as written.
	/// </summary>
	public const string SHARE_TYPE_FB = "fb";
	public const string SHARE_TYPE_APP = "app";
	public const string SHARE_SCREEN_SOURCE_MATCH3 = "match3_pass_{0}";
	public const string SHARE_SCREEN_SOURCE_ANIMAL = "animal_school_{0}";
	public const string SHARE_TRIGGERED_BY_USER = "user";
	public const string SHARE_TRIGGERED_BY_GAME = "game";
	public const string SHARE_SCREEN_SOURCE_DEFAULT = "game_ui";
	/// <summary>
	/// INVITE_TRIGGERED_BY_USER, SHARE_TRIGGERED_BY_USER and RATE_APP_TRIGGERED_BY_USER all hold
	/// "user", kept as separate names for each event family.
	/// </summary>
	public const string INVITE_TRIGGERED_BY_USER = "user";
	public const string INVITE_SCREEN_SOURCE = "default";
	public const string PARAM_ACCEPT = "accept";
	/// <summary>
	/// This is the value that GetMatch3SourceTypeID and GetMatch3LevelSourceTypeId substitute for
	/// the default match-3 mode.
	/// </summary>
	public const string PARAM_MAIN = "main";
	public const string PARAM_GOAL_FORMAT = "goal_{0}";
	public const string PARAM_TILES_REC_FORMAT = "tiles_rec_{0}";
	public const string PARAM_STEPS_LIMIT = "steps_lim";
	public const string PARAM_ADDITIONAL_STEPS_PURCHASED = "adsteps";
	public const string PARAM_BOOSTS_USED_ON_LEVEL = "boosts_onlvl";
	public const string PARAM_BOOSTS_USED_BEFORE_LEVEL = "boosts_beforelvl";
	public const string PARAM_UNUSED_STEPS_TOTAL = "unused_steps";
	public const string PARAM_COINS_SPENT_TOTAL = "gold_value";
	public const string PARAM_CURR1_RECEIVED = "curr1_received";
	public const string PARAM_CURR2_RECEIVED = "curr2_received";
	public const string PARAM_GROSS = "gross";
	public const string PARAM_BOOSTER_FORMAT = "booster_{0}";
	public const string PARAM_BOOSTER_BOUGHT_FORMAT = "booster_add{0}";
	public const string PARAM_FRUIT_RATIO = "ratio{0}";
	public const string PARAM_X_BOOSTER_SPEED = "x_booster_speed";
	public const string PARAM_BOOSTER_TWO_TOUCANS = "BoosterTwoToucans";
	public const string PARAM_BOOSTER_FLOWER = "BoosterFlower";
	public const string PARAM_BOOSTER_DYNAMITE_AND_FLOWER = "BoosterDynamiteAndFlower";
	public const string PARAM_BOOSTER_SHOVEL = "BoosterShovel";
	/// <summary>
	/// A plain int limit of 2 that sits among the string keys; it is not itself a key.
	/// </summary>
	public const int MATCH3_GOALS_MAX_COUNT = 2;
	public const string PARAM_REWARD_ID = "reward_id";
	public const string PARAM_LEVEL_SOURCE_TYPE_ID = "level_source_type_id";
	public const string PARAM_AMOUNT = "amount";
	public const string PARAM_COINS = "coins";
	public const string PARAM_KEYS = "keys";
	public const string PARAM_SPECIAL_PACK = "special_pack";
	public const string PARAM_LIVES_REFILL = "lives_refill";
	public const string PARAM_LIFE = "life";
	public const string PARAM_LIVES_BUTTON = "lives_button";
	public const string PARAM_INFINITE_LIFE = "infinite_lives";
	/// <summary>
	/// Takes one argument: string.Format(REWARD_SOURCE_MAIL, 7) gives "mail_reward_7".
	/// </summary>
	public const string REWARD_SOURCE_MAIL = "mail_reward_{0}";
	public const string PARAM_BOOSTER_NOOBH_HELP_BOUGHT = "BoosterNoobHelpBought";
	public const string PARAM_BUNDLE_VERSION = "bundle_ver";
	public const string PARAM_LEVEL_VERSION = "level_ver";
	public const string CATEGORY_BUILDINGS_CUSTOMIZATION = "building";
	public const string CATEGORY_BUSSINESS = "business";
	public const string CATEGORY_MATCH3 = "match3";
	/// <summary>
	/// CATEGORY_MATCH3_GENERIC and BUY_IAP_SOURCE_TYPE_ID_MATCH3_GENERIC share the text
	/// "match3_{0}".
	/// </summary>
	public const string CATEGORY_MATCH3_GENERIC = "match3_{0}";
	public const string CATEGORY_FACEBOOK = "facebook";
	public const string CATEGORY_BOOSTERS = "boosters";
	public const string CATEGORY_SHOP = "shop";
	public const string CATEGORY_IAP = "iap";
	public const string CATEGORY_ADS = "ads";
	public const string CATEGORY_LOCATION = "location";
	public const string CATEGORY_CHEST = "chest";
	public const string CATEGORY_INFINITY_LEVELS = "infinity_levels";
	public const string COINS_SOURCE_ID_DAILY = "daily";
	public const string COINS_SOURCE_ID_DAILY_BONUS = "daily_bonus_{0}";
	public const string COINS_SOURCE_ID_TIMED = "timed";
	/// <summary>
	/// COINS_SOURCE_ID_MATCH3 and REWARD_SOURCE_TYPE_ID_LEVEL share the text "level_{0}".
	/// </summary>
	public const string COINS_SOURCE_ID_MATCH3 = "level_{0}";
	public const string COINS_SOURCE_ID_FB_REWARD = "fb_reward";
	public const string COINS_SOURCE_ID_GIFT = "gift";
	public const string COINS_SOURCE_ID_COMPLETE_CHAPTER = "complete_chapter";
	public const string COINS_SOURCE_ID_COMPLETE_DAY = "complete_day";
	public const string COINS_SOURCE_ID_DEFAULT = "default";
	public const string REWARD_SOURCE_TYPE_ID_LEVEL = "level_{0}";
	/// <summary>
	/// Takes two arguments: string.Format(DAILY_BONUS_TRIGGER_ID_FORMAT, "daily", 3) gives
	/// "daily_3". Passing only one argument throws FormatException, because nothing fills {1}.
	/// </summary>
	public const string DAILY_BONUS_TRIGGER_ID_FORMAT = "{0}_{1}";
	public const string PARAM_TARGET = "target";
	public const string PARAM_END = "end";
	public const string PARAM_REWARD_TYPE = "reward_type";
	public const string PARAM_REWARD = "reward";
	public const string AD_REWARD_TYPE_LIVES = "lives";
	public const string AD_SOURCE_TYPE_ID_MATCH3 = "match3";
	public const string AD_SOURCE_TYPE_ID_DEFAULT = "default";
	public const string AD_SOURCE_TYPE_ID_LIVES_BUTTON = "lives_button";
	public const string AD_SOURCE_TYPE_ID_JOURNAL = "journal";
	public const string BUY_IAP_SOURCE_TYPE_ID_JOURNAL = "journal";
	public const string BUY_IAP_SOURCE_TYPE_ID_MATCH3 = "match3";
	public const string BUY_IAP_SOURCE_TYPE_ID_MATCH3_GENERIC = "match3_{0}";
	public const string BUY_IAP_SOURCE_TYPE_ID_REFILL_LIVES = "lives";
	public const string BUY_IAP_SOURCE_TYPE_ID_FAIRY_TALE_REFILL_LIVES = "fairy_tale_lives";
	public const string BUY_IAP_SOURCE_TYPE_ID_DEFAULT = "default";
	public const string BUY_IAP_SOURCE_TYPE_ID_BUILDINGS = "buildings";
	public const string BUY_IAP_SOURCE_ID_BUSINESS = "business";
	public const string BUY_IAP_SOURCE_ID_SHOP = "shop";
	public const string BUY_IAP_SOURCE_ID_CUSTOMIZATION = "customization";
	public const string BUY_IAP_SOURCE_ID_GET_MORE_LIVES = "get_more_lives";
	public const string BUY_IAP_SOURCE_ID_SPEED_UP = "speed_up";
	public const string BUY_IAP_SOURCE_ID_COINS_BUTTON = "coins_button";
	/// <summary>
	/// This is the only purchase source id here with a placeholder, so it must be formatted with
	/// one argument before use.
	/// </summary>
	public const string BUY_IAP_SOURCE_ID_BUY_BOOSTERS_BEFORE_MATCH3 = "boosters_pre_level_{0}";
	public const string BUY_IAP_SOURCE_ID_BUY_BOOSTERS_HAMMER = "booster_hammer";
	public const string BUY_IAP_SOURCE_ID_BUY_BOOSTERS_AFTER_FAIL = "boosters_after_fail";
	public const string BUY_IAP_SOURCE_ID_OUT_OF_MOVES = "out_of_moves";
	public const string BUY_IAP_SOURCE_ID_BALOONS_FAIL = "baloons_fail";
	public const string BUY_IAP_SOURCE_ID_NOOB_HELP = "noob_help";
	public const string BUY_IAP_SOURCE_ID_TIMED_UP = "timed_up";
	public const string PARAM_SPECIAL_OFFER_AVAILABLE = "special_offer_avalible";
	public const string SHOP_OFFER_SHOWED = "offers_showed_{0}";
	public const string PARAM_TIME_TO_END = "time_to_end";
	public const string PARAM_SEGMENT_GENERIC = "segment_{0}";
	public const string PARAM_IS_AUTO = "is_auto";
	public const string PARAM_TRIGGER_ID = "trigger_id";
	public const string PARAM_TRIGGER_SOURCE_ID = "trigger_source_id";
	public const string PARAM_PROGRESS = "progress";
	public const string PARAM_IS_AVAILABLE = "is_avaliable";
	public const string PARAM_RESULT = "result";
	public const string PARAM_FULL_SHOP = "full_shop";
	public const string PARAM_PARROT_TYPE = "parrot_type";
	public const string PARAM_PARROT_TYPE_WHITE = "white";
	public const string PARAM_PIGGY_BANK_TYPE_HAMSTER = "hamster";
	public const string PARAM_PIGGY_BANK_TYPE_TRIPPLE_HAMSTER = "tripple_hamster";
	/// <summary>
	/// Offline event names are upper case, unlike the lower-case parameter keys, and anything
	/// matching them must keep the exact case.
	/// </summary>
	public const string GS_OFFLINE_EVENT_CONNECT = "CONNECT";
	public const string GS_OFFLINE_EVENT_LOGIN = "LOGIN";
	public const string GS_OFFLINE_EVENT_USER_PROFILE = "USER_PROFILE";
	public const string GS_OFFLINE_EVENT_SET_LEVEL = "SET_LEVEL";
	public const string GS_OFFLINE_EVENT_DISCONNECT = "DISCONNECT";
	public const string GS_OFFLINE_EVENT_SEND_TRANSACTION = "SEND_TRANSACTION";
	public const string GS_OFFLINE_EVENT_TRANSACTION_RESULT = "TRANSACTION_RESULT";
	public const string GS_OFFLINE_EVENT_PROGRESS_START = "PROGRESS_START";
	public const string GS_OFFLINE_EVENT_PROGRESS_FINISH = "PROGRESS_FINISH";
	public const string GS_OFFLINE_EVENT_PRODUCT_MOVEMENTS = "PRODUCT_MOVEMENTS";
	public const string RATE_APP_SCREEN_SOURCE_QUEST_FINISHED = "quest_finished";
	public const string RATE_APP_SCREEN_SOURCE_SETTINGS = "settings";
	public const string RATE_APP_TRIGGERED_BY_USER = "user";
	public const string RATE_APP_TRIGGERED_BY_GAME = "game";
	/// <summary>
	/// Category type ids pair with the display names below by the suffix of the constant name.
	/// Regular level is 1, quest 2 and animals 8, and the seven following kinds take 15 to 21 in
	/// listed order.
	/// </summary>
	public const int GS_CATEGORY_TYPE_ID_REGULAR_LEVEL = 1;
	public const int GS_CATEGORY_TYPE_ID_QUEST = 2;
	public const int GS_CATEGORY_TYPE_ID_ANIMALS_LEVEL = 8;
	public const int GS_CATEGORY_TYPE_ID_TIGER_LEVEL = 15;
	public const int GS_CATEGORY_TYPE_ID_LION_LEVEL = 16;
	public const int GS_CATEGORY_TYPE_ID_PANTHER_LEVEL = 17;
	public const int GS_CATEGORY_TYPE_ID_ZEBRA_LEVEL = 18;
	public const int GS_CATEGORY_TYPE_ID_GIRAFEF_LEVEL = 19;
	public const int GS_CATEGORY_TYPE_ID_RHINO_LEVEL = 20;
	public const int GS_CATEGORY_TYPE_ID_FOOD_CART_LEVEL = 21;
	public const string GS_CATEGORY_TYPE_NAME_REGULAR_LEVEL = "Regular level";
	public const string GS_CATEGORY_TYPE_NAME_QUEST = "Quest";
	public const string GS_CATEGORY_TYPE_NAME_ANIMALS_LEVEL = "Animal levels";
	public const string GS_CATEGORY_TYPE_TIGER_LEVEL = "Tiger traning";
	public const string GS_CATEGORY_TYPE_LION_LEVEL = "Lion traning";
	public const string GS_CATEGORY_TYPE_PANTHER_LEVEL = "panther traning";
	public const string GS_CATEGORY_TYPE_ZEBRA_LEVEL = "Zebra traning";
	public const string GS_CATEGORY_TYPE_GIRAFEF_LEVEL = "Giraffe traning";
	public const string GS_CATEGORY_TYPE_RHINO_LEVEL = "Rhino traning";
	public const string GS_CATEGORY_TYPE_FOOD_CART_LEVEL = "Food cart upgrade level";
	public const string GS_LEVEL_TYPE_ID = "level_type_id";
	public const string GS_PARAM_DEPOSIT_AMOUNT = "deposit_amount";
	public const string GS_PARAM_DEPOSIT_CURRENCY = "deposit_currency";
	public const string GS_PARAM_INTERNAL_TXN_ID = "internal_transaction_id";
	public const string GS_PARAM_OFFER_ID = "offer_id";
	public const string GS_PARAM_OFFER_POSITION = "offer_position";
	public const string GS_PARAM_OFFER_SEGMENT_ID = "offer_segment_id";
	/// <summary>
	/// These keys end in a fixed "_1" instead of a {0} placeholder, so they are sent as written,
	/// like the payment keys further down.
	/// </summary>
	public const string GS_PARAM_RECEIVE_COINS_AMOUNT = "receive_amount_1";
	public const string GS_PARAM_BONUS_COINS_AMOUNT = "bonus_amount_1";
	public const string GS_PARAM_TXN_SOURCE_ID = "transaction_source_id";
	public const string GS_PARAM_ORIGINAL_OFFER_AMOUNT = "original_offer_amount";
	public const string GS_PARAM_EXTERNAL_TXN_ID = "external_transaction_id";
	public const string GS_PARAM_TXN_STATUS_ID = "transaction_status_id";
	public const string GS_PARAM_PAID_TAX_AMOUNT = "paid_tax_amount";
	public const string GS_PARAM_PAYMENT_COUNTRY_ID = "payment_country_id";
	public const string GS_PARAM_PAYMENT_METHO_ID = "payment_method_id";
	public const string GS_PARAM_CATEGORY_ID = "category_id";
	public const string GS_PARAM_CATEGORY_TYPE = "category_type";
	public const string GS_PARAM_IS_TIME_DEPENDED = "is_time_depended";
	public const string GS_PARAM_P_KEY_ID = "keyid";
	public const string GS_PARAM_KEY_NAME = "keyname";
	public const string GS_PARAM_PROGRESS_TYPE = "progress_type";
	/// <summary>
	/// GS_PARAM_LOCATION_ID and GS_PARAM_QUEST_ORDER_ID both hold "quest_order_id".
	/// GS_PARAM_PRICE_DISCOUNT equals GS_PARAM_PRICE_DISCOUNT_PERCENTAGE, so either name of each
	/// pair produces the same key.
	/// </summary>
	public const string GS_PARAM_LOCATION_ID = "quest_order_id";
	public const string GS_PARAM_PROGRESS_STATUS_ID = "state";
	public const string GS_PARAM_SECONDARY_LEVEL = "secondary_level";
	public const string GS_PARAM_FINISH_RATE = "finish_rate";
	public const string GS_PARAM_MOVEMENT_SOURCE_ID = "movement_source_id";
	public const string GS_PARAM_PACKAGE_ID = "package_id";
	public const string GS_PARAM_PRODUCT_ACTION_ID = "product_action_id";
	public const string GS_PARAM_PRODUCT_COUNT = "product_count";
	public const string GS_PARAM_PRODUCT_ID = "product_id";
	public const string GS_PARAM_PRODUCT_NAME = "product_name";
	public const string GS_PARAM_PRICE_DISCOUNT = "price_discount_percentage";
	public const string GS_PARAM_KEY_ID = "key_id";
	public const string GS_PARAM_PRICE_DISCOUNT_PERCENTAGE = "price_discount_percentage";
	public const string GS_PARAM_PRODUCT_WORTH_HC = "product_worth_hc";
	public const string GS_PARAM_MOVEMENT_SOURCE_TYPE_NAME = "movement_source_type_name";
	public const string GS_PARAM_PROMOTION_ID = "promotion_id";
	public const string GS_PARAM_PROMOTION_RUN_ID = "promotion_run_id";
	public const string GS_PARAM_QUEST_ORDER_ID = "quest_order_id";
	public const string GS_PARAM_PAYMENT_AMOUNT_1 = "payment_amount_1";
	public const string GS_PARAM_PAYMENT_PRODUCT_ID_1 = "payment_product_id_1";
	public const string GS_PARAM_PAYMENT_PRODUCT_NAME_1 = "payment_product_name_1";
	public const string GS_PARAM_MOVEMENT_SOURCE_TYPE_ID = "movement_source_type_id";
	/// <summary>
	/// Transaction source 0 is followed by the transaction status codes 1 to 5.
	/// </summary>
	public const int GS_REGULAR_TXN_SOURCE = 0;
	public const int GS_TXN_STATUS_AUTHORIZED = 1;
	public const int GS_TXN_STATUS_REFUSED = 2;
	public const int GS_TXN_STATUS_CANCELED = 3;
	public const int GS_TXN_STATUS_PENDING = 4;
	public const int GS_TXN_STATUS_ERROR = 5;
	public const int GS_PAYMENT_METHOD_FACEBOOK = 1;
	public const int GS_PAYMENT_METHOD_GOOGLE_PLAY = 9;
	public const int GS_PAYMENT_METHOD_APP_STORE = 10;
	/// <summary>
	/// Integer flags for yes and no fields: 1 and 0.
	/// </summary>
	public const int YES = 1;
	public const int NO = 0;
	/// <summary>
	/// Progress type codes run 1 to 5 in the order get, open, start, finish, claim.
	/// </summary>
	public const int GS_PROGRESS_TYPE_GET = 1;
	public const int GS_PROGRESS_TYPE_OPEN = 2;
	public const int GS_PROGRESS_TYPE_START = 3;
	public const int GS_PROGRESS_TYPE_FINISH = 4;
	public const int GS_PROGRESS_TYPE_CLAIM = 5;
	/// <summary>
	/// Across this block the values 1 to 18 each appear exactly once, with 16 to 18 listed early,
	/// out of numeric order. GetMovementSourceId returns 1, 2, 16 or 17.
	/// </summary>
	public const int GS_MOVEMENT_SOURCE_TYPE_MAIN_LEVEL = 1;
	public const int GS_MOVEMENT_SOURCE_TYPE_ANIMAL_LEVEL = 2;
	public const int GS_MOVEMENT_SOURCE_TYPE_TRAINING_LEVEL = 16;
	public const int GS_MOVEMENT_SOURCE_TYPE_BUSSINES_LEVEL = 17;
	public const int GS_MOVEMENT_SOURCE_TYPE_EVENT_LEVEL = 18;
	public const int GS_MOVEMENT_SOURCE_TYPE_QUEST = 3;
	public const int GS_MOVEMENT_SOURCE_TYPE_LOCATION = 4;
	public const int GS_MOVEMENT_SOURCE_TYPE_STORE = 5;
	public const int GS_MOVEMENT_SOURCE_TYPE_SOCIAL_INVITE = 6;
	public const int GS_MOVEMENT_SOURCE_TYPE_FRIENDS_EXCHANGE = 7;
	public const int GS_MOVEMENT_SOURCE_TYPE_SOCIAL_PROFILE = 8;
	public const int GS_MOVEMENT_SOURCE_TYPE_LOGIN_BONUS = 9;
	public const int GS_MOVEMENT_SOURCE_TYPE_COLLELCT = 10;
	public const int GS_MOVEMENT_SOURCE_TYPE_TUTORIAL = 11;
	public const int GS_MOVEMENT_SOURCE_TYPE_TIMER = 12;
	public const int GS_MOVEMENT_SOURCE_TYPE_REWARDED_VIDEO_LOCATION = 13;
	public const int GS_MOVEMENT_SOURCE_TYPE_REWARDED_VIDEO_LEVEL = 14;
	public const int GS_MOVEMENT_SOURCE_TYPE_REWARDED_VIDEO_LIVES = 15;
	/// <summary>
	/// Product action codes are not contiguous: 1, 3, 5, 6, 8 and 15.
	/// </summary>
	public const int GS_PRODUCT_ACTION_RECEIVE = 1;
	public const int GS_PRODUCT_ACTION_BUY = 3;
	public const int GS_PRODUCT_ACTION_SEND = 5;
	public const int GS_PRODUCT_ACTION_ACTIVATE = 6;
	public const int GS_PRODUCT_ACTION_RECEIVED_AS_REWARD = 8;
	public const int GS_PRODUCT_ACTION_RECEIVED_FROM_TRANSACTION = 15;
	/// <summary>
	/// Product names and the ids below are listed in the same order, so the nth name pairs with id
	/// n for n from 1 to 15. GetProductByBooster, GetProductByCurrency and GetProductByReward build
	/// their pairs from these.
	/// </summary>
	public const string GS_PRODUCT_GOLD = "Gold";
	public const string GS_PRODUCT_LIVES = "Lives";
	public const string GS_PRODUCT_PICTURES = "Pictures";
	public const string GS_PRODUCT_KEYS = "Keys";
	public const string GS_PRODUCT_MOVES = "Moves";
	public const string GS_PRODUCT_RAKES = "Rakes";
	public const string GS_PRODUCT_SWITCHERS = "Switchers";
	public const string GS_PRODUCT_BOOSTER_TWO_BOMBS = "BoosterTwoBombs";
	public const string GS_PRODUCT_BOOSTER_LIGHTING = "BoosterLightning";
	public const string GS_PRODUCT_BOOSTER_DYNAMITE_AND_LIGHTING = "BoosterDynamiteAndLightning";
	public const string GS_PRODUCT_BOOSTER_HAMMER = "BoosterHammer";
	public const string GS_PRODUCT_FOOD = "Food";
	public const string GS_PRODUCT_MATERIALS = "Materials";
	public const string GS_PRODUCT_TIMEBOOSTER = "TimeBooster";
	public const string GS_PRODUCT_FOODCART = "FoodCart";
	public const int GS_PRODUCT_GOLD_ID = 1;
	public const int GS_PRODUCT_LIVES_ID = 2;
	public const int GS_PRODUCT_PICTURES_ID = 3;
	public const int GS_PRODUCT_KEYS_ID = 4;
	public const int GS_PRODUCT_MOVES_ID = 5;
	public const int GS_PRODUCT_RAKES_ID = 6;
	public const int GS_PRODUCT_SWITCHERS_ID = 7;
	public const int GS_PRODUCT_BOOSTER_TWO_BOMBS_ID = 8;
	public const int GS_PRODUCT_BOOSTER_LIGHTING_ID = 9;
	public const int GS_PRODUCT_BOOSTER_DYNAMITE_AND_LIGHTING_ID = 10;
	public const int GS_PRODUCT_BOOSTER_HAMMER_ID = 11;
	public const int GS_PRODUCT_FOOD_ID = 12;
	public const int GS_PRODUCT_MATERIALS_ID = 13;
	public const int GS_PRODUCT_TIMEBOOSTER_ID = 14;
	public const int GS_PRODUCT_FOODCART_ID = 15;
	/// <summary>
	/// Progress status codes: success 1, failure 2, abort 3.
	/// </summary>
	public const int GS_PROGRESS_STATUS_SUCCESS = 1;
	public const int GS_PROGRESS_STATUS_FAILURE = 2;
	public const int GS_PROGRESS_STATUS_ABORT = 3;
	/// <summary>
	/// Level type ids 8 to 11, of which GetLevelTypeId returns 8, 10 or 11.
	/// </summary>
	public const int GS_LEVEL_TYPE_ID_MAIN = 8;
	public const int GS_LEVEL_TYPE_ID_ANIMAL = 9;
	public const int GS_LEVEL_TYPE_ID_TRAINING = 10;
	public const int GS_LEVEL_TYPE_ID_BUSSINES = 11;
	public const string AF_LEVEL_ACHIEVED = "af_level_achieved";
	public const string AF_LEVEL = "af_level";
	public const string AF_PURCHASE = "af_purchase";
	public const string AF_REVENUE = "af_revenue";
	public const string AF_CONTENT_ID = "af_content_id";
	public const string AF_CURRENCY = "af_currency";
	public const string AF_QUANTITY = "af_quantity";
	public const string AF_VALIDATED = "af_validated";
	public const string AF_RECEIPT_ID = "af_receipt_id";
	public const string AF_ORDER_ID = "af_order_id";
	public const string AF_PARAM = "af_param";
	/// <summary>
	/// GetDepositCountEventName returns these two names for deposit counts 1 and 2.
	/// </summary>
	public const string AF_1_ST_DEPOSIT = "1_st_deposit";
	public const string AF_2_ND_DEPOSIT = "2_nd_deposit";
	public const string AF_5_TH_DEPOSIT = "5_th_deposit";
	public const string AF_COMPLETE_TUTORIAL = "complete_tutorial";
	public const string AF_2_SESSIONS_ON_INSTALL_DAY = "2_sessions_on_install_day";
	/// <summary>
	/// Each of these three templates takes one argument; for example,
	/// string.Format(AF_DAY_X_RETENTION, 7) gives "day_7_retention".
	/// </summary>
	public const string AF_REACHED_LEVEL = "reached_level_{0}";
	public const string AF_REWARDED_VIDEO = "rewarded_video_{0}_imp";
	public const string AF_DAY_X_RETENTION = "day_{0}_retention";
	/// <summary>
	/// A nested constant set reached through the outer class name, so its members, such as
	/// PARAM_COINS_SPENT, do not clash with outer constants of the same name.
	/// </summary>
	public class DevToDev
	{
		public const string PARAM_LEVEL = "level";
		public const string PARAM_COMPLETED = "completed";
		public const string PARAM_TYPE_COMPLETED = "type_completed";
		public const string PARAM_COMPLETED_CH = "completed_ch";
		public const string PARAM_COINS_SPENT = "coins_spent";
		public const string PARAM_COINS_EARNED = "coins_earned";
		public const string PARAM_COINS_RECEIVED = "coins_received";
		public const string PARAM_COINS_BALANCE = "coins_balance";
		public const string PARAM_ADS_WATCHED = "rewarded_video_watched";
		public const string PARAM_ADDITIONAL_MOVES_PURCHASED = "admoves_purchases";
		public const string PARAM_DEPOSITS_COUNT = "level_deposits";
		public const string PARAM_DEPOSITOR = "depositor";
		public const string PARAM_NEW_DEPOSITOR = "new_depositor";
		/// <summary>
		/// PARAM_COINS and PARAM_DATE are capitalised, unlike most keys here, and the exact case is
		/// part of the key.
		/// </summary>
		public const string PARAM_COINS = "Coins";
		public const string PARAM_DATE = "Date";
		public const string PARAM_CHALLANGE_ID = "challenge_id";
		public const string PARAM_DURATION = "duration";
		public const string PARAM_MOVES_LEFT = "moves_left";
		public const string PARAM_MOVES_LIMIT = "moves_limit";
		public const string PARAM_UNUSED_STEPS_ADD = "unused_steps_add";
		public const string PARAM_UNUSED_STEPS_NO_ADD = "unused_steps_no_add";
		public const string PARAM_AB_TESTGROUP_ID = "ab_testgroup_id";
		public const string PARAM_AB_TESTGROUP_VER = "ab_testgroup_ver";
		public const string PARAM_NOOB_HELP_BOUGHT_COUNT = "noob_help_bought";
		public const string PARAM_SOURCE_ID = "source_id";
		public const string PARAM_SOURCE_TYPE_ID = "source_type_id";
		public const string PARAM_BOOST_USED_IN_LEVEL = "boost_used_inlvl";
		public const string PARAM_BOOST_USED_BEFORE_LEVEL = "boost_used_beforelvl";
		public const string PARAM_BOOSTER_FRUITMIX_AND_WATERMELON = "FruitmixWatermelon";
		public const string PARAM_BOOSTER_WATERMELON = "Watermelon";
		public const string PARAM_BOOSTER_PUMPKIN_AND_WATERMELON = "PumpkinWatermelon";
		public const string PARAM_BOOSTER_MEGAGRAPEFRUIT = "Megagrapefruit";
		public const string PARAM_BOOSTER_VITAMIN_BOMB = "VitaminBomb";
		public const string PARAM_BOOSTER_RAKES = "Rakes";
		public const string PARAM_BOOSTER_SWAP = "Swap";
		/// <summary>
		/// These three keys end with a period, so any text appended to them follows directly after
		/// it.
		/// </summary>
		public const string PARAM_LIZARD_REFIL = "LizardRefill.";
		public const string PARAM_STEP_REFIL = "TurnsRefill.";
		public const string PARAM_BOOSTER = "Booster.";
		public const string PARAM_REFIL_LIVES = "LivesRefill";
		public const string PURCHASE_TYPE_REFILL_OF_LIVES = "RefillOfLives";
		public const string PURCHASE_TYPE_CONINUE_PLAYING = "ContinuePlaying";
		public const string PURCHASE_TYPE_BOOSTS = "Boosts";
		public const string PARAM_START_TIME = "start_time";
		public const string PARAM_END_TIME = "end_time";
		public const string PARAM_SYSTEM_LANGUAGE = "system_language";
		public const string PARAM_BUILD_VERSION = "build_version";
		public const string PARAM_MAJOR_BUNDLE_VERSION = "major_bundle_version";
		public const string PARAM_ENVIRONMENT = "environment";
		public const string PARAM_TUTORIAL_STEP_ID = "tutorial_step_id";
		/// <summary>
		/// Keys with capitals or spaces, such as "Purchase Name" and "ISO Code", must be used
		/// exactly as written.
		/// </summary>
		public const string PARAM_PRICE = "Price";
		public const string PARAM_PURCHASE_NAME = "Purchase Name";
		public const string PARAM_ISO_CODE = "ISO Code";
		public const string PARAM_TRANSACTION_ID = "TransactionID";
		public const string PARAM_LEVEL_ID = "level_id";
		public const string PARAM_LEVEL_MAT_ID = "level_mat_id";
		public const string PARAM_ITEM_ID = "item_id";
		public const string PARAM_CATEGORY = "category";
		public const string PARAM_CATEGORY_ID = "category_id";
		public const string PARAM_TIME = "time";
		public const string PARAM_AB_GROUP = "abgroup";
		public const string PARAM_TYPE = "type";
		public const string PARAM_TYPE_ID = "type_id";
		public const string PARAM_TIME_LIMIT = "time_limit";
		public const string PARAM_MECHANIC_ID = "mechanic_id";
		public const string PARAM_SPEED_X = "speedx_limit";
		public const string PARAM_IS_TUTORIAL = "is_tutorial";
		public const string PARAM_BOOSTER_X = "x_booster";
	}
	/// <summary>
	/// Each name in this second nested set also appears in the previous nested class with the same
	/// string value. The two sets drift apart only if one is edited without the other.
	/// </summary>
	public class PavelsBackOffice
	{
		public const string PARAM_LEVEL = "level";
		public const string PARAM_COMPLETED = "completed";
		public const string PARAM_COINS_SPENT = "coins_spent";
		public const string PARAM_COINS_EARNED = "coins_earned";
		public const string PARAM_COINS_RECEIVED = "coins_received";
		public const string PARAM_COINS_BALANCE = "coins_balance";
		public const string PARAM_ADS_WATCHED = "rewarded_video_watched";
		public const string PARAM_ADDITIONAL_MOVES_PURCHASED = "admoves_purchases";
		public const string PARAM_DEPOSITS_COUNT = "level_deposits";
		public const string PARAM_DEPOSITOR = "depositor";
		public const string PARAM_NEW_DEPOSITOR = "new_depositor";
		public const string PARAM_COINS = "Coins";
		public const string PARAM_DATE = "Date";
		public const string PARAM_CHALLANGE_ID = "challenge_id";
		public const string PARAM_DURATION = "duration";
		public const string PARAM_MOVES_LEFT = "moves_left";
		public const string PARAM_MOVES_LIMIT = "moves_limit";
		public const string PARAM_UNUSED_STEPS_ADD = "unused_steps_add";
		public const string PARAM_UNUSED_STEPS_NO_ADD = "unused_steps_no_add";
		public const string PARAM_AB_TESTGROUP_ID = "ab_testgroup_id";
		public const string PARAM_AB_TESTGROUP_VER = "ab_testgroup_ver";
		public const string PARAM_NOOB_HELP_BOUGHT_COUNT = "noob_help_bought";
		public const string PARAM_SOURCE_ID = "source_id";
		public const string PARAM_SOURCE_TYPE_ID = "source_type_id";
		public const string PARAM_BOOST_USED_IN_LEVEL = "boost_used_inlvl";
		public const string PARAM_BOOST_USED_BEFORE_LEVEL = "boost_used_beforelvl";
		public const string PARAM_BOOSTER_FRUITMIX_AND_WATERMELON = "FruitmixWatermelon";
		public const string PARAM_BOOSTER_WATERMELON = "Watermelon";
		public const string PARAM_BOOSTER_PUMPKIN_AND_WATERMELON = "PumpkinWatermelon";
		public const string PARAM_BOOSTER_MEGAGRAPEFRUIT = "Megagrapefruit";
		public const string PARAM_BOOSTER_VITAMIN_BOMB = "VitaminBomb";
		public const string PARAM_BOOSTER_RAKES = "Rakes";
		public const string PARAM_BOOSTER_SWAP = "Swap";
		public const string PARAM_LIZARD_REFIL = "LizardRefill.";
		public const string PARAM_STEP_REFIL = "TurnsRefill.";
		public const string PARAM_BOOSTER = "Booster.";
		public const string PARAM_REFIL_LIVES = "LivesRefill";
		public const string PURCHASE_TYPE_REFILL_OF_LIVES = "RefillOfLives";
		public const string PURCHASE_TYPE_CONINUE_PLAYING = "ContinuePlaying";
		public const string PURCHASE_TYPE_BOOSTS = "Boosts";
		public const string PARAM_PRICE = "Price";
		public const string PARAM_PURCHASE_NAME = "Purchase Name";
		public const string PARAM_ISO_CODE = "ISO Code";
		public const string PARAM_TRANSACTION_ID = "TransactionID";
		public const string PARAM_LEVEL_ID = "level_id";
		public const string PARAM_LEVEL_MAT_ID = "level_mat_id";
		public const string PARAM_ITEM_ID = "item_id";
		public const string PARAM_CATEGORY = "category";
		public const string PARAM_CATEGORY_ID = "category_id";
	}
}

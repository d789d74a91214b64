/*
 * String keys for product packs and their resources. Entries containing {0} are format patterns,
 * e.g. string.Format with 3 on the missing-days key gives "MissingFor3DaysGifts".
 */
namespace Products
{
    public class ProductsConstants
    {
        public const string PRODUCTS_PACK_STORAGE = "ProductsPackStorage";
        /// <summary>
        /// Same folder name that the source GetUI methods pass to ResourceManager as a literal.
        /// </summary>
        public const string PRODUCTS_REWARD_PREFABS_PATH = "RewardPrefabs";

        public const string PACK_FACEBOOK = "Facebook";
        public const string ADVERTISEMENT_PACK = "Advertisement";
        public const string PACK_UNSUPPORTED_ADS = "AdsUnsupportedGifts";

        public const string PACK_MISSING_FOR_N_DAYS = "MissingFor{0}DaysGifts";

        public const string PACK_DAY_N_COMPLETE = "DayCompleteReward";
        public const string PACK_CHAPTER_N_COMPLETE = "{0}Reward";

        public const string DAILY_BONUS_PACK = "DailyBonus";
        public const string DAILY_BONUS_REWARD = "DailyBonus{0}";
        public const string ANIMAL_TRAINING_MATCH3_PACK = "AnimalTrainingMatch3";

        public const string PACK_OUT_OF_MOVES = "OutOfMovesProducts";

        public const string CHEST_MATCH3_REWARD = "ChestMatch3";
        public const string CHEST_MATCH3_DEFINED_REWARD = "ChestMatch3Defined";
    }
}

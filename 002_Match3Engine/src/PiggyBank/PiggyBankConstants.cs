/*
 * String constants shared by the piggy-bank code: four dotted localization keys, two effect names
 * and one audio name. Keeping them in one class lets callers avoid repeating the literals.
 */
namespace PiggyBank
{
    public class PiggyBankConstants
    {
        public const string LOCALIZATION_PIGGY_BANK_TITLE = "PiggyBank.Title";
        public const string LOCALIZATION_PIGGY_BANK_DESCRIPTION = "PiggyBank.Description";

        public const string LOCALIZATION_PIGGY_BANK_FULL_DESCRIPTION = "PiggyBank.FullDescription";

        public const string LOCALIZATION_PIGGY_BANK_FULL = "PiggyBank.Full";

        public const string FLY_EFFECT_MATCH3_NAME = "HamsterBankFlyCoin";
        public const string FLY_EFFECT_ZOO_NAME = "PiggyBankCoinsSimpleEffect";
        public const string AUDIO_COINS_ADD = "coin_add";
    }
}

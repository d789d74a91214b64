public static partial class ResourceManager
{
    /// <summary>
    /// Goes through Load with the path GameConstants keeps for currency settings.
    /// </summary>
    public static CurrencySettings GetCurrencySettings()
    {
        return Load<CurrencySettings>(GameConstants.PATH_TO_CURRENCY_SETTINGS);
    }
}

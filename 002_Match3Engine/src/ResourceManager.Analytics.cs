public static partial class ResourceManager
{
    /// <summary>
    /// Goes through the class's Load with the path GameConstants keeps for analytics settings.
    /// </summary>
    public static AnalyticsSettings GetAnalyticsSettings()
    {
        return Load<AnalyticsSettings>(GameConstants.PATH_TO_ANALYTICS_SETTINGS);
    }
}

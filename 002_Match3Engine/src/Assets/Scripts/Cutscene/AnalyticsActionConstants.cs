namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Location action a cutscene reports; named after AnalyticsConstants' location action values.
    /// </summary>
    public enum AnalyticsActionConstants
    {
        LOCATION_ACTION_OPENED,
        LOCATION_ACTION_RESTORED
    }
}

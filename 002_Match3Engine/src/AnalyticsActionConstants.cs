/// <summary>
/// Location actions a cutscene node reports; the names match the AnalyticsConstants strings.
/// </summary>
public enum AnalyticsActionConstants
{
    LOCATION_ACTION_OPENED,
    LOCATION_ACTION_RESTORED
}

namespace AnalyticsEnums
{
    /// <summary>
    /// Sent as numbers by AnalyticsWeb; the values come from the analytics settings data.
    /// </summary>
    public enum SNTypeEnum
    {
    }

    public enum ClientType
    {
    }
}

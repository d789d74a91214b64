/// <summary>
/// Two read-write flags: Disable, and whether logging is enabled.
/// </summary>
public interface IAnalyticsEnable
{
    bool Disable { get; set; }

    bool LogEnabled { get; set; }
}

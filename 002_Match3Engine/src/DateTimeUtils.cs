using System;

/// <summary>
/// Unix time in seconds (UTC) is the game's time unit: saves, lives, offers and events count in it.
/// </summary>
public static class DateTimeUtils
{
    public const int k_SecondsInDay = 86400;

    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static int GetCurrentTime()
    {
        return DateTimeToUnixTime(DateTime.UtcNow);
    }

    public static long GetCurrentTimeInMs()
    {
        return (long)(DateTime.UtcNow - UnixEpoch).TotalMilliseconds;
    }

    public static DateTime UnixTimeToDateTime(long unixTime)
    {
        return UnixEpoch.AddSeconds(unixTime);
    }

    /// <summary>
    /// A local or unspecified time is taken as it is, so a local midnight stays that midnight.
    /// </summary>
    public static int DateTimeToUnixTime(DateTime dateTime)
    {
        return (int)(dateTime - UnixEpoch).TotalSeconds;
    }

    /// <summary>
    /// A yyyyMMdd number (20190315) as a date; 0 or a malformed number gives DateTime.MinValue.
    /// </summary>
    public static DateTime ParseIntDate(int date)
    {
        DateTime result;
        if (DateTime.TryParseExact(date.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.None, out result))
        {
            return result;
        }
        return DateTime.MinValue;
    }

    /// <summary>
    /// True while now is between fromDay and toDay whole days after startTime (toDay excluded).
    /// </summary>
    public static bool IsTimeBetweenDays(int startTime, int fromDay, int toDay)
    {
        int elapsed = GetCurrentTime() - startTime;
        return elapsed >= fromDay * k_SecondsInDay && elapsed < toDay * k_SecondsInDay;
    }

    /// <summary>
    /// By the device's local hour: morning 6-12, day 12-18, evening 18-22, night 22-6.
    /// </summary>
    public static bool IsTimeOfDay(TimeOfDay timeOfDay)
    {
        int hour = DateTime.Now.Hour;
        switch (timeOfDay)
        {
            case TimeOfDay.Morning:
                return hour >= 6 && hour < 12;
            case TimeOfDay.Day:
                return hour >= 12 && hour < 18;
            case TimeOfDay.Evening:
                return hour >= 18 && hour < 22;
            default:
                return hour >= 22 || hour < 6;
        }
    }

    /// <summary>
    /// Seconds left as "hh:mm:ss", hours counting past a day; a negative time shows as zero.
    /// </summary>
    public static string GetFormattedTimerData(int seconds)
    {
        TimeSpan span = TimeSpan.FromSeconds(Math.Max(seconds, 0));
        return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }
}

using System;

/// <summary>
/// Timestamps in seconds.
/// </summary>
public static class DateTimeConvert
{
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Seconds since 1970-01-01 00:00 UTC, with the fraction; the time is taken as UTC.
    /// </summary>
    public static double greenwichTimestamp(DateTime time)
    {
        return (time - UnixEpoch).TotalSeconds;
    }

    /// <summary>
    /// Whole seconds from origin to time.
    /// </summary>
    public static int greenwichTimestampInt(DateTime time, DateTime origin)
    {
        return (int)(time - origin).TotalSeconds;
    }
}

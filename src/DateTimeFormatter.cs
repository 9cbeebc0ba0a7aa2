using System.Collections.Generic;

/// <summary>
/// Text for a number of seconds. Default gives the two largest units with their localized letters
/// ("1h 30m", "2m 5s", "45s"); ClockMinute gives a clock ("04:05", "1:04:05"). Texts are cached
/// per value until the language changes or the caches are cleared.
/// </summary>
public class DateTimeFormatter
{
    public static readonly DateTimeFormatter Default = new DateTimeFormatter(false);
    public static readonly DateTimeFormatter ClockMinute = new DateTimeFormatter(true);

    private readonly bool _clock;
    private readonly Dictionary<int, string> _cache = new Dictionary<int, string>();

    private DateTimeFormatter(bool clock)
    {
        _clock = clock;
    }

    /// <summary>
    /// Negative seconds count as 0.
    /// </summary>
    public string GetFormatString(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        string text;
        if (!_cache.TryGetValue(seconds, out text))
        {
            text = _clock ? ClockString(seconds) : UnitString(seconds);
            _cache[seconds] = text;
        }
        return text;
    }

    private static string ClockString(int seconds)
    {
        int hours = seconds / 3600;
        int minutes = seconds / 60 % 60;
        if (hours > 0)
        {
            return string.Format("{0}:{1:00}:{2:00}", hours, minutes, seconds % 60);
        }
        return string.Format("{0:00}:{1:00}", minutes, seconds % 60);
    }

    private static string UnitString(int seconds)
    {
        int[] values = { seconds / 3600, seconds / 60 % 60, seconds % 60 };
        string[] keys = { "h", "m", "s" };
        int first = 0;
        while (first < 2 && values[first] == 0)
        {
            first++;
        }
        string text = values[first] + Common.LocalizedStringForKey(keys[first], false);
        if (first < 2 && values[first + 1] > 0)
        {
            text += " " + values[first + 1] + Common.LocalizedStringForKey(keys[first + 1], false);
        }
        return text;
    }

    /// <summary>
    /// The unit letters come from the localization, so texts made in the old language are dropped.
    /// </summary>
    public static void ChangeLanguage()
    {
        Clear();
    }

    public static void Clear()
    {
        Default._cache.Clear();
        ClockMinute._cache.Clear();
    }
}

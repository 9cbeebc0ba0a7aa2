using System.Collections.Generic;

/// <summary>
/// Pool of shared string instances; cleared before assets are unloaded so the strings can go.
/// </summary>
public static class UniqueString
{
    private static readonly Dictionary<string, string> _pool = new Dictionary<string, string>();

    public static void Clear()
    {
        _pool.Clear();
    }
}

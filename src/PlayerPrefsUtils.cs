using UnityEngine;

/// <summary>
/// Writes through to PlayerPrefs and saves them to disk at most once a frame, from Update.
/// </summary>
public static class PlayerPrefsUtils
{
    private static bool _dirty;

    /// <summary>
    /// Null when the key was never written or was deleted.
    /// </summary>
    public static string GetString(string key)
    {
        string value = PlayerPrefs.GetString(key);
        return string.IsNullOrEmpty(value) ? null : value;
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        _dirty = true;
    }

    /// <summary>
    /// PlayerPrefs here has no delete, so the key is emptied, which GetString reads as missing.
    /// </summary>
    public static void DeleteKey(string key)
    {
        SetString(key, string.Empty);
    }

    public static void Update()
    {
        if (_dirty)
        {
            ForceSave();
        }
    }

    public static void ForceSave()
    {
        _dirty = false;
        PlayerPrefs.Save();
    }
}

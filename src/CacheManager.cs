using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// Adds and removes the UI packages (descriptors under Resources/UI) with a count per package, so a
/// package shared by several users stays until the last of them removes it. Also keeps the avatar
/// textures by URL.
/// </summary>
public sealed class CacheManager : SingletonData<CacheManager>
{
    private static readonly Dictionary<string, int> _packageCounts = new Dictionary<string, int>();
    private static readonly Dictionary<string, GameCache.AvatarTextureCacheObject> _avatars = new Dictionary<string, GameCache.AvatarTextureCacheObject>();

    /// <summary>
    /// The package is read at once; the callback, when given, runs before this returns.
    /// </summary>
    public static void AddPackage(string name, Action<UnityEngine.Object> callback)
    {
        int count;
        _packageCounts.TryGetValue(name, out count);
        if (count == 0)
        {
            UIPackage.AddPackage("UI/" + name);
        }
        _packageCounts[name] = count + 1;
        if (callback != null)
        {
            callback(null);
        }
    }

    public static void RemovePackage(string name)
    {
        int count;
        if (!_packageCounts.TryGetValue(name, out count))
        {
            return;
        }
        if (count > 1)
        {
            _packageCounts[name] = count - 1;
            return;
        }
        _packageCounts.Remove(name);
        UIPackage.RemovePackage(name);
    }

    /// <summary>
    /// The cache entry of the avatar URL, made empty the first time.
    /// </summary>
    public static GameCache.AvatarTextureCacheObject AddAvatarTexture(string url)
    {
        GameCache.AvatarTextureCacheObject cacheObj;
        if (!_avatars.TryGetValue(url, out cacheObj))
        {
            cacheObj = new GameCache.AvatarTextureCacheObject();
            _avatars[url] = cacheObj;
        }
        return cacheObj;
    }

    /// <summary>
    /// A package's texts are taken from the string source when it is added, so every package in
    /// use is read again for the new language.
    /// </summary>
    public void CleanLanguageCaches()
    {
        foreach (string name in _packageCounts.Keys)
        {
            UIPackage.RemovePackage(name);
            UIPackage.AddPackage("UI/" + name);
        }
    }
}

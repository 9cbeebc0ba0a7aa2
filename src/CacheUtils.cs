using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Images kept on this device (avatars, shared pictures), cached by their path or file:// URL.
/// There is no image decoder here, so a file found on disk is cached as a blank texture.
/// </summary>
public sealed class CacheUtils : SingletonData<CacheUtils>
{
    /// <summary>
    /// Start of a UI package item's URL, which is not a file.
    /// </summary>
    public const string URL_PREFIX = "ui://";

    private readonly Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// The cached texture of the URL, loaded first if its file exists; null when there is none.
    /// </summary>
    public Texture2D AddImageTexture(string url)
    {
        Texture2D texture;
        if (_textures.TryGetValue(url, out texture))
        {
            return texture;
        }
        string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
        if (!File.Exists(path))
        {
            return null;
        }
        texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        _textures[url] = texture;
        return texture;
    }
}

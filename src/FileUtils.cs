using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads an asset by its file name under Resources ("house.json", "TrashManObject.prefab"); the
/// extension is dropped, as Resources expects.
/// </summary>
public sealed class FileUtils : SingletonData<FileUtils>
{
    /// <summary>
    /// Null when there is no such asset.
    /// </summary>
    public T LoadFromFile<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load(Path.ChangeExtension(path, null), typeof(T)) as T;
    }

    /// <summary>
    /// Resources here are read from disk at once, so the callback runs before this returns.
    /// </summary>
    public void LoadFromFileAsync<T>(string path, Action<T> callback) where T : UnityEngine.Object
    {
        callback(LoadFromFile<T>(path));
    }
}

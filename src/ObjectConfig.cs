/// <summary>
/// Hand-written part of the generated ObjectConfig (ObjectConfig.g.cs).
/// </summary>
public sealed partial class ObjectConfig
{
    /// <summary>
    /// The config keeps no derived values, so there is nothing to clear.
    /// </summary>
    public void CleanCache()
    {
    }
}

/// <summary>
/// Hand-written part of the generated ObjectKeyCount (ObjectConfig.g.cs).
/// </summary>
public sealed partial class ObjectKeyCount
{
    public ObjectKeyCount(string key, double count) : this()
    {
        Key = key;
        Count = count;
    }
}

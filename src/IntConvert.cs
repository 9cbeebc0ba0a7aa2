/// <summary>
/// Random indexes and angle conversion for whole numbers.
/// </summary>
public static class IntConvert
{
    /// <summary>
    /// A random index from 0 to count - 1; 0 when count is 0 or less.
    /// </summary>
    public static int toCCRandomIndex(this int count)
    {
        return count <= 0 ? 0 : System.Random.Shared.Next(count);
    }

    /// <summary>
    /// Same range as toCCRandomIndex.
    /// </summary>
    public static int toWDRandomIndex(this int count)
    {
        return toCCRandomIndex(count);
    }

    /// <summary>
    /// True for the -1 that IndexOf and FindIndex give when nothing matches.
    /// </summary>
    public static bool isNotFound(this int index)
    {
        return index < 0;
    }

    public static float toRadian(this int angle)
    {
        return FloatConvert.toRadian(angle);
    }
}

/// <summary>
/// Codes of the four edges of a movement box, reported on contact; 0 means no edge.
/// </summary>
public static class HashCode
{
    public const int Left = 1;
    public const int Right = 2;
    public const int Top = 3;
    public const int Bottom = 4;
}

/// <summary>
/// Lower-case names used in config values and node names: a house's produce direction, the kind
/// of collider a graph stands for ("polygon" or "circle" in its name), a skeleton part's role, and
/// "none" for an empty list entry.
/// </summary>
public static class Lowercase
{
    public const string None = "none";
    public const string Top = "top";
    public const string Polygon = "polygon";
    public const string Circle = "circle";
    public const string Body = "body";
    public const string Other = "other";
}

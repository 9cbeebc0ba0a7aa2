/// <summary>
/// A disaster's ad buff; the number is the page of its buff controller (0 shows none).
/// </summary>
public enum BuffType
{
    Normal,
    Speed,
    Auto,
    All,
}

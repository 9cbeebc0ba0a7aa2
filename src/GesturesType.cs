/// <summary>
/// Direction of the guide's hand gesture (same order as GesturesTypeString).
/// </summary>
public enum GesturesType
{
    Left,
    Right,
    Top,
    Down,
    LeftOblique,
}

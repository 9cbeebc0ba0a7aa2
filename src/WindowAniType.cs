/// <summary>
/// How a popup window animates.
/// </summary>
public enum WindowAniType
{
    Normal,
}

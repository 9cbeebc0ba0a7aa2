/// <summary>
/// Who drives the game. Guides run only in Normal; animations in Normal and Guide.
/// </summary>
public enum GlobalControlType
{
    Normal,
    Guide,
    User,
}

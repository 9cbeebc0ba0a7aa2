/// <summary>
/// Who drives the game. Guides run only in Normal; animations in Normal and Guide. A guide's end
/// hands the game back to the player as User, the same as Normal.
/// </summary>
public enum GlobalControlType
{
    Normal,
    Guide,
    User = Normal,
}

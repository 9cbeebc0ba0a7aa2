/// <summary>
/// Raised when the user's level changed, with the new level.
/// </summary>
public delegate void OnChangeLevel(int level);

/// <summary>
/// Raised when the user's data (such as the name) changed.
/// </summary>
public delegate void OnChangeUserData();

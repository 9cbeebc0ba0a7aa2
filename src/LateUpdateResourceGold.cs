/// <summary>
/// Raised after the gold display has been updated for the frame.
/// </summary>
public delegate void LateUpdateResourceGold();

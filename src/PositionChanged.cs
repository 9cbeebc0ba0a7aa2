/// <summary>
/// Raised by a unit's UI node when its position changes.
/// </summary>
public delegate void PositionChanged();

/// <summary>
/// Raised when a feature (the ad tap house or the disaster ads) unlocks.
/// </summary>
public delegate void OnCustomAction();

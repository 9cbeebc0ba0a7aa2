/// <summary>
/// Raised when the space skill stops.
/// </summary>
public delegate void OnStopSpaceSkill();

/// <summary>
/// Raised when the space skill starts, with how long it lasts.
/// </summary>
public delegate void OnTriggerSpaceSkill(float duration);

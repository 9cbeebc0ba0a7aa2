/// <summary>
/// Checks a guide's condition; a handler sets success when the guide should start.
/// </summary>
public delegate void OnEducationGuideCheck(ref bool success);

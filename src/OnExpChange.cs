/// <summary>
/// Raised when experience was added, with the amount added.
/// </summary>
public delegate void OnExpChange(double addExp);

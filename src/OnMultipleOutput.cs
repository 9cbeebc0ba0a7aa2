/// <summary>
/// Raised when the output multiplier changed.
/// </summary>
public delegate void OnMultipleOutput();

/// <summary>
/// Raised when an ad prop offer went away.
/// </summary>
public delegate void OnDisappearAdProp(AdPropConfig config);

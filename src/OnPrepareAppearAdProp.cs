/// <summary>
/// Raised when an ad prop offer is about to show.
/// </summary>
public delegate void OnPrepareAppearAdProp(AdPropConfig config);

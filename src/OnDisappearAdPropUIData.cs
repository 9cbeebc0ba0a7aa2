/// <summary>
/// Raised when a showing ad prop offer goes away.
/// </summary>
public delegate void OnDisappearAdPropUIData(AdPropConfig config);

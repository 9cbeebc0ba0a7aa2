/// <summary>
/// Raised when a multiplier's expire time changes.
/// </summary>
public delegate void OnExpireChange(ResourceMultipleData data);

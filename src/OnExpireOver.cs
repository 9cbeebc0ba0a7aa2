/// <summary>
/// Raised when a multiplier runs out.
/// </summary>
public delegate void OnExpireOver(ResourceMultipleData data);

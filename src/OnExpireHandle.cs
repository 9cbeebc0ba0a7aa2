/// <summary>
/// Asks the owner to handle a multiplier's expiry; force handles it even if not yet due.
/// </summary>
public delegate void OnExpireHandle(ResourceMultipleData data, bool force);

/// <summary>
/// Raised at each interval of a running multiplier; a handler sets success when the tick counts.
/// </summary>
public delegate void OnExpireCallByInterval(ResourceMultipleData data, ref bool success);

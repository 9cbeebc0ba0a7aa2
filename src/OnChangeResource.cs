/// <summary>
/// Raised for each resource whose count changed, with the resource id.
/// </summary>
public delegate void OnChangeResource(int resourceId);

/// <summary>
/// Raised when a house starts unlocking or is unlocked.
/// </summary>
public delegate void OnHouseAction(HouseData data);

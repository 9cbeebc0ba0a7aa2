/// <summary>
/// Raised when something of a disaster changed (an upgrade, its ad or its buff).
/// </summary>
public delegate void OnUpgradeDisaster(DisasterData data);

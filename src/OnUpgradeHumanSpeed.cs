/// <summary>
/// Raised when the people's speed was upgraded.
/// </summary>
public delegate void OnUpgradeHumanSpeed();

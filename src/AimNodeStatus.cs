/// <summary>
/// Phases of the target marker (AimNode); None is hidden and is where it starts.
/// </summary>
public enum AimNodeStatus
{
    None,
    ShowIn,
    Standby,
    ShowOut,
}

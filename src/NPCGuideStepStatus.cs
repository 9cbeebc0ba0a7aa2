/// <summary>
/// Phases of a guide step's speech bubble (NPCGuideStep), in the order they run.
/// </summary>
public enum NPCGuideStepStatus
{
    None,
    ShowInPrepare,
    ShowIn,
    ShowTextPrepare,
    ShowText,
    ShowTextEnd,
    ShowOutPrepare,
    ShowOut,
}

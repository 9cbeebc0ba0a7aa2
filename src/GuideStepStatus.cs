/// <summary>
/// Phases of a guide step (GuideStep), in the order UpdateStatus moves through them; None is a
/// step that is not running.
/// </summary>
public enum GuideStepStatus
{
    None,
    Start,
    Prepare,
    Process,
    Complete,
}

/// <summary>
/// Phases of SpaceSkill2; None is the idle phase a new object starts in.
/// </summary>
public enum SpaceSkill2Status
{
    None,
    Prepare,
    Stay,
    Over,
}

/// <summary>
/// Phases of SpaceSkill4; None is the idle phase a new object starts in.
/// </summary>
public enum SpaceSkill4Status
{
    None,
    Prepare,
    Stay,
    Over,
}

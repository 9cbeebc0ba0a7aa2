/// <summary>
/// Phases of SpaceSkill3; None is the idle phase a new object starts in.
/// </summary>
public enum SpaceSkill3Status
{
    None,
    Prepare,
    Stay,
    Over,
}

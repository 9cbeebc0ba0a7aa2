/// <summary>
/// Phases of SpaceSkill1; None is the idle phase a new object starts in.
/// </summary>
public enum SpaceSkill1Status
{
    None,
    Prepare,
    Stay,
    Over,
}

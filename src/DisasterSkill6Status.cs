/// <summary>
/// Phases of DisasterSkill6; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill6Status
{
    None,
    Prepare,
    Stay,
    Over,
}

/// <summary>
/// Phases of DisasterSkill8; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill8Status
{
    None,
    Prepare,
    Stay,
    Over,
}

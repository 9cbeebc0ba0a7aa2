/// <summary>
/// Phases of DisasterSkill3; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill3Status
{
    None,
    Prepare,
    Stay,
    Over,
}

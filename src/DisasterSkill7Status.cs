/// <summary>
/// Phases of DisasterSkill7; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill7Status
{
    None,
    Prepare,
    Stay,
    Over,
}

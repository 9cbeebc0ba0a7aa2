/// <summary>
/// Phases of DisasterSkill9; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill9Status
{
    None,
    Prepare,
    Stay,
    Over,
}

/// <summary>
/// Phases of DisasterSkill11; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill11Status
{
    None,
    Prepare,
    Stay,
    Over,
}

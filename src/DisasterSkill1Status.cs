/// <summary>
/// Phases of DisasterSkill1; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill1Status
{
    None,
    Prepare,
    Stay,
    Over,
}

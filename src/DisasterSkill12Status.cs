/// <summary>
/// Phases of DisasterSkill12; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill12Status
{
    None,
    Prepare,
    Stay,
    Over,
}

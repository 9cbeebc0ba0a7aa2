/// <summary>
/// Phases of DisasterSkill10; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill10Status
{
    None,
    Prepare,
    PrepareOver,
    Stay,
    Over,
}

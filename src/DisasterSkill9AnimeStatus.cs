/// <summary>
/// Phases of DisasterSkill9's animation; None is the idle phase a new object starts in.
/// </summary>
public enum DisasterSkill9AnimeStatus
{
    None,
    Prepare,
    Stay,
    Over,
}

/// <summary>
/// Phases of DisasterSkill5's path: Prepare heads for the nearer diagonal, Stay runs along it.
/// Values start at 1, so before the skill starts the path is in no phase and does not move.
/// </summary>
public enum DisasterSkill5MoveStatus
{
    Prepare = 1,
    Stay,
    Over,
}

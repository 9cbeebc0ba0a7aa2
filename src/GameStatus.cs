/// <summary>
/// Phases of the main game loop (EducationNode.status). None is the value before the first phase,
/// so setting Prepare is a change.
/// </summary>
public enum GameStatus
{
    None,
    Prepare,
    Start,
    Progress,
    Stop,
    Over,
}

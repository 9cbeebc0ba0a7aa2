/// <summary>
/// Phases of a person's walk (HumanLocus); None is the idle phase a new object starts in.
/// </summary>
public enum HumanLocusStatus
{
    None,
    Prepare,
    Move,
    MoveOver,
    Stay,
    PrepareOver,
    Over,
}

/// <summary>
/// A person's UI node (HumanNode0-3), which reports when it moves.
/// </summary>
public interface IHumanNode
{
    event PositionChanged positionChangedEvent;
}

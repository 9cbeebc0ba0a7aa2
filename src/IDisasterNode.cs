using UnityEngine;

/// <summary>
/// A disaster's UI node, which reports when it moves and places its buff UI.
/// </summary>
public interface IDisasterNode
{
    event PositionChanged positionChangedEvent;
    void UpdateUIP(Vector2 xy);
}

/// <summary>
/// What draws a unit: a plain node or a Spine animation.
/// </summary>
public enum UnitNodeObjectType
{
    Node,
    Sa,
}

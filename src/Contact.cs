using UnityEngine;

/// <summary>
/// One physics contact reported to a BodyUnit: the unit on the other side is found through the
/// UnitNode that sits on the other collider's GameObject.
/// </summary>
public class Contact
{
    public BodyUnit otherUnit { get; private set; }

    public Contact(BodyUnit unit, Collider2D other)
    {
        otherUnit = getUnit(other.gameObject);
    }

    public Contact(BodyUnit unit, Collision2D coll)
    {
        otherUnit = getUnit(coll.gameObject);
    }

    private static BodyUnit getUnit(GameObject go)
    {
        UnitNode unitNode = go.GetComponent<UnitNode>();
        return unitNode == null ? null : unitNode.unit;
    }
}

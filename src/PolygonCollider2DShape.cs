using UnityEngine;

/// <summary>
/// A box collider's outline: the four corners of a box of half extents width and height, turned by
/// radian, placed at offset.
/// </summary>
public class PolygonCollider2DShape
{
    public Vector2 offset { get; private set; }
    public Vector2[] points { get; private set; }

    public PolygonCollider2DShape() : this(0f, 0f, Vector2.zero, 0f)
    {
    }

    public PolygonCollider2DShape(float width, float height, Vector2 offset, float radian)
    {
        this.offset = offset;
        points = RigidHelper.getPoints(width, height, radian);
    }
}

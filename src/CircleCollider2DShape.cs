using UnityEngine;

/// <summary>
/// A circle collider's radius and offset.
/// </summary>
public class CircleCollider2DShape
{
    public float radius { get; private set; }
    public Vector2 offset { get; private set; }

    public CircleCollider2DShape(float radius, Vector2 offset)
    {
        this.radius = radius;
        this.offset = offset;
    }
}

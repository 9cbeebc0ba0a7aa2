using UnityEngine;

/// <summary>
/// Angles between directions in the plane of x and y.
/// </summary>
public static class Vector3Convert
{
    /// <summary>
    /// The angle, from 0 to π, between the direction (x, y) and the direction from the origin to
    /// the target; z is ignored.
    /// </summary>
    public static float radian(Vector3 origin, float x, float y, Vector3 target)
    {
        return Vector2Convert.radian(new Vector2(origin.x, origin.y), x, y, new Vector2(target.x, target.y));
    }
}

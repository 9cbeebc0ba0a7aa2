using UnityEngine;

/// <summary>
/// Plane geometry on points: headings, angles between directions, feet of perpendiculars and ray
/// tests against boxes. Radians are measured from +x toward +y.
/// </summary>
public static class Vector2Convert
{
    /// <summary>
    /// The heading from one point to another: from (0, 0) to (0, 5) gives π/2.
    /// </summary>
    public static float radian(Vector2 from, Vector2 to)
    {
        return (float)System.Math.Atan2(to.y - from.y, to.x - from.x);
    }

    /// <summary>
    /// As radian(from, to), but sameRadian when the two points coincide and have no heading.
    /// </summary>
    public static float radian(Vector2 from, Vector2 to, float sameRadian)
    {
        if (from == to)
        {
            return sameRadian;
        }
        return radian(from, to);
    }

    /// <summary>
    /// The angle, from 0 to π, between the direction (x, y) and the direction from the origin to
    /// the target.
    /// </summary>
    public static float radian(Vector2 origin, float x, float y, Vector2 target)
    {
        float tx = target.x - origin.x;
        float ty = target.y - origin.y;
        double length = System.Math.Sqrt(x * x + y * y) * System.Math.Sqrt(tx * tx + ty * ty);
        if (length == 0)
        {
            return 0f;
        }
        return (float)System.Math.Acos(System.Math.Clamp((x * tx + y * ty) / length, -1.0, 1.0));
    }

    /// <summary>
    /// The point of the line through a and b closest to p.
    /// </summary>
    public static Vector2 getFootByPointToLine(Vector2 p, Vector2 a, Vector2 b)
    {
        float dx = b.x - a.x;
        float dy = b.y - a.y;
        float lengthSquared = dx * dx + dy * dy;
        if (lengthSquared == 0f)
        {
            return a;
        }
        float t = ((p.x - a.x) * dx + (p.y - a.y) * dy) / lengthSquared;
        return new Vector2(a.x + dx * t, a.y + dy * t);
    }

    /// <summary>
    /// Casts a ray from p along direction; true when it meets the box, with hitPoint where it
    /// first does (p itself when p is inside).
    /// </summary>
    public static bool rayCast(Vector2 p, Vector2 direction, Rect box, out Vector2 hitPoint)
    {
        hitPoint = Vector2.zero;
        float near = 0f;
        float far = float.MaxValue;
        if (!clipAxis(p.x, direction.x, box.xMin, box.xMax, ref near, ref far)
            || !clipAxis(p.y, direction.y, box.yMin, box.yMax, ref near, ref far))
        {
            return false;
        }
        hitPoint = new Vector2(p.x + direction.x * near, p.y + direction.y * near);
        return true;
    }

    private static bool clipAxis(float start, float step, float min, float max, ref float near, ref float far)
    {
        if (step == 0f)
        {
            return start >= min && start <= max;
        }
        float t1 = (min - start) / step;
        float t2 = (max - start) / step;
        if (t1 > t2)
        {
            float t = t1;
            t1 = t2;
            t2 = t;
        }
        near = Mathf.Max(near, t1);
        far = Mathf.Min(far, t2);
        return near <= far;
    }

    public static Vector2 toMP(Vector2 value)
    {
        return new Vector2(FloatConvert.toMP(value.x), FloatConvert.toMP(value.y));
    }
}

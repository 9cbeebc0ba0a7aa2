/*
 * Clamps a point to a rectangle of allowed positions and reports which side it was pushed back
 * from. updateBox rebuilds the Rect copy of the limits and must be called after the four fields
 * change.
 */
using UnityEngine;

// 移动边界
public class SpaceMoveBox
{
    public float minX;
    public float minY;
    public float maxX;
    public float maxY;

    public Rect box;

    /// <summary>
    /// xy is clamped in place, and hashCode is written only when a limit is crossed. If both axes
    /// are out, the y side overwrites the x side: (-5, 2000) against limits 0 to 100 gives (0, 100)
    /// with Top.
    /// </summary>
    public void getMoveXY(ref Vector2 xy, ref int hashCode)
    {
        if(xy.x < minX)
        {
            hashCode = HashCode.Left;
            xy.x = minX;
        }
        else if(xy.x > maxX)
        {
            hashCode = HashCode.Right;
            xy.x = maxX;
        }

        if(xy.y < minY)
        {
            hashCode = HashCode.Bottom;
            xy.y = minY;
        }
        else if(xy.y > maxY)
        {
            hashCode = HashCode.Top;
            xy.y = maxY;
        }
    }

    public void updateBox()
    {
        this.box = new Rect();
        box.xMin = minX;
        box.xMax = maxX;
        box.yMin = minY;
        box.yMax = maxY;
    }
}

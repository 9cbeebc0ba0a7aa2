using UnityEngine;

/// <summary>
/// Angles (degrees and radians), unit vectors, random scaling and tolerances for floats.
/// </summary>
public static class FloatConvert
{
    private const float Tolerance = 1e-6f;

    /// <summary>
    /// A random value from 0 up to (not including) value.
    /// </summary>
    public static float toCCRandom01(this float value)
    {
        return value * (float)System.Random.Shared.NextDouble();
    }

    /// <summary>
    /// A random value from -value up to value.
    /// </summary>
    public static float toCCRandomMINUS11(this float value)
    {
        return value * ((float)System.Random.Shared.NextDouble() * 2f - 1f);
    }

    public static float toCCRandomMINUS11()
    {
        return toCCRandomMINUS11(1f);
    }

    /// <summary>
    /// The unit vector at this radian, measured from +x: π/2 gives (0, 1).
    /// </summary>
    public static Vector2 toV2(this float radian)
    {
        return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
    }

    public static Vector3 toV3(this float radian)
    {
        return new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0f);
    }

    public static float toAngle(this float radian)
    {
        return radian * 180f / FC.PI;
    }

    public static float toRadian(this float angle)
    {
        return angle * FC.PI / 180f;
    }

    /// <summary>
    /// Zero within float error, so a sum of small steps that should cancel counts as zero.
    /// </summary>
    public static bool isZero(this float value)
    {
        return Mathf.Abs(value) < Tolerance;
    }

    /// <summary>
    /// Exactly zero.
    /// </summary>
    public static bool isAbsZero(this float value)
    {
        return value == 0f;
    }

    /// <summary>
    /// A physics value taken from UI numbers, with the float error below a thousandth dropped:
    /// cos(π/2) * 5 gives 0, not -2E-07.
    /// </summary>
    public static float toMP(this float value)
    {
        return (float)System.Math.Round(value, 3) + 0f;
    }
}

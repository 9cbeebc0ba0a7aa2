/// <summary>
/// Mathf for doubles, so large amounts keep their precision.
/// </summary>
public static class Mathd
{
    public static double Max(double a, double b)
    {
        return a > b ? a : b;
    }

    public static double Min(double a, double b)
    {
        return a < b ? a : b;
    }

    public static double Pow(double value, double power)
    {
        return System.Math.Pow(value, power);
    }
}

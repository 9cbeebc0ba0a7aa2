/// <summary>
/// Static tunables: DisasterSpeedCF, and whether buoys may be shown.
/// </summary>
public static class EduParameter
{
    public static double DisasterSpeedCF = 128;
    public static bool CanShowBuoy = true;
}

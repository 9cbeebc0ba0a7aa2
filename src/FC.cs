/// <summary>
/// Float constants.
/// </summary>
public static class FC
{
    public const float PI = 3.14159265f;
}

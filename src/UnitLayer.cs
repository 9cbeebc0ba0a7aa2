/// <summary>
/// Physics layer indices 8 to 11 for units; Max bounds the loops.
/// </summary>
public class UnitLayer
{
    public const int ControlBody = 8;
    public const int Space = 9;
    public const int Buoy = 10;
    public const int Fish = 11;

    public const int Max = 12;
}

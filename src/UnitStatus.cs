/// <summary>
/// 单元值状态
/// </summary>
public class UnitStatus
{
    /// <summary>
    /// Plain int constants rather than an enum, running from None 0 to Unlock 3.
    /// </summary>
    public const int None = 0;
    public const int Lock = 1;
    public const int Unlocking = 2;
    public const int Unlock = 3;
}

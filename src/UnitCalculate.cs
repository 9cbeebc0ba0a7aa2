/// <summary>
/// Integer codes for cost and effect calculation modes; Or and And reuse the values 5 and 6 of Add
/// and Mul.
/// </summary>
public class UnitCalculate{
    public const int CostContainsBuy = 1;
    public const int CostIgnoreBuy = 2;
    public const int EffectAddMultiply = 3;
    public const int EffectMultiplyPow = 4;

    public const int Add = 5;

    public const int Mul = 6;

    public const int Or = 5;

    public const int And = 6;
}

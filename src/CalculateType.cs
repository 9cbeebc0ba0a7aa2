/// <summary>
/// How a MultiplyObject combines its values: 5 adds, 6 multiplies (the numbers callers pass).
/// </summary>
public enum CalculateType
{
    Plus = 5,
    Multiply = 6,
}

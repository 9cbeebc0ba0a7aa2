/// <summary>
/// 单元值类型
/// </summary>
public class UnitValueType
{
    public const string Count = "count";
    public const string Speed = "speed";
    public const string Skill = "skill";
    public const string Produce = "produce";
    public const string Rate = "rate";
    public const string Output = "output";

    public string key { get; private set; }
    public int cost { get; private set; } 
    public int effect { get; private set; }
    public string className { get; private set; }

    /// <summary>
    /// The cost and effect numbers are passed to UnitValueConfig.initialize as its cost and effect
    /// kinds, and className names the config class UnitConfig creates through DataUtils.
    /// </summary>
    public UnitValueType(string key, int cost, int effect, string className)
    {
        this.key = key;
        this.cost = cost;
        this.effect = effect;
        this.className = className;
    }
}

/// <summary>
/// Hand-written part of the generated CostConfig (CostConfig.g.cs).
/// </summary>
public sealed partial class CostConfig
{
    /// <summary>
    /// Throws when the list is empty.
    /// </summary>
    public ObjectKeyCount FirstCost
    {
        get { return List[0]; }
    }
}

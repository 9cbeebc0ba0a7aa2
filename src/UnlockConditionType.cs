/// <summary>
/// Which keys an unlock condition uses.
/// </summary>
public enum UnlockConditionType
{
    FoodId,
    Level,
    LevelAndExp,
}

using System.Collections.Generic;

/// <summary>
/// <see cref="UnlockManager"/> 配置，为 ui 解锁配置
/// </summary>
public class UnlockConditionConfig
{
    /// <summary>
    /// 配置
    /// </summary>
    public Dictionary<string, object> Config { get; private set; }
    /// <summary>
    /// 解锁 id，依赖 <see cref="UnlockManager"/> 的配置
    /// </summary>
    public int UnlockId { get; private set; }
    /// <summary>
    /// 解锁类型
    /// </summary>
    public UnlockConditionType Type { get; private set; }
    /// <summary>
    /// <see cref="UnlockConditionType.FoodId"/> 使用
    /// </summary>
    public int FoodId { get; private set; }
    /// <summary>
    /// <see cref="UnlockConditionType.Level"/> 和 <see cref="UnlockConditionType.LevelAndExp"/> 使用
    /// </summary>
    public int Level { get; private set; }
    /// <summary>
    /// <see cref="UnlockConditionType.LevelAndExp"/> 使用
    /// </summary>
    public int Exp { get; private set; }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        Config = config;
        UnlockId = DictionaryConvert.intValue(Config, "unlockId");

        // The keys are checked in priority order: foodId, then exp (with an optional level), then
        // level alone. With none of them present, Type and the values keep their previous
        // settings.
        if (Config.TryGetValue("foodId", out object food))
        {
            FoodId = ObjectConvert.toInt(food);

            Type = UnlockConditionType.FoodId;
        }
        else if (Config.TryGetValue("exp", out object temp))
        {
            Level = DictionaryConvert.intValue(Config, "level", 0);
            Exp = ObjectConvert.toInt(temp);

            Type = UnlockConditionType.LevelAndExp;
        }
        else if (Config.TryGetValue("level", out object level))
        {
            Level = ObjectConvert.toInt(level);

            Type = UnlockConditionType.Level;
        }
    }
}

/*
 * Holds one upgradable value's cost and effect curves plus its level limits, and computes cost and
 * effect at a given level, counted from the config's starting level.
 */
using System.Collections.Generic;

/// <summary>
/// 单元值配置
/// </summary>
public class UnitValueConfig : NSObject
{
    public UnitBaseConfig cost { get; private set; }
    public UnitBaseConfig effect { get; private set; }
    public int level { get; private set; }
    public int maxLevel { get; private set; }
    public int costType { get; private set; }
    public int effectType { get; private set; }
    public int unlockLevel { get; private set; }

    public virtual void initialize(Dictionary<string, object> parameters, int costType = UnitCalculate.CostContainsBuy, int effectType = UnitCalculate.EffectAddMultiply)
    {
        this.cost = new UnitBaseConfig(DictionaryConvert.dictionaryValue(parameters, "cost"));
        this.effect = new UnitBaseConfig(DictionaryConvert.dictionaryValue(parameters, "effect"));
        this.maxLevel = DictionaryConvert.intValue(parameters, "maxLevel", 0);
        this.level = DictionaryConvert.intValue(parameters, "level", 1);
        this.unlockLevel = DictionaryConvert.intValue(parameters, "unlockLevel", 0);

        this.costType = costType;
        this.effectType = effectType;
    }

    public double getCost(int level)
    {
        // Grows geometrically from the starting level: base 100, baseExtra 1, extra 1.5, rate 1
        // and starting level 1 give 225 at level 3.
        return this.cost.baseValue * this.cost.baseExtra * Mathd.Pow(this.cost.extraValue, (level - this.level)) * this.cost.rateValue;
    }

    //  获取值
    public double getEffect(int level)
    {
        if (this.effectType == UnitCalculate.EffectAddMultiply)
        {
            // Linear: base 2, extra 0.5 and starting level 1 give 3.5 at level 4.
            return this.effect.baseValue + this.effect.extraValue * (level - this.level);
        }
        else if (this.effectType == UnitCalculate.EffectMultiplyPow)
        {
            // Geometric: base 2, extra 1.1 and starting level 3 give 2.42 at level 5. Any other
            // effect type falls through to 0.
            return this.effect.baseValue * Mathd.Pow(this.effect.extraValue, (level - this.level));
        }

        return 0;
    }
}

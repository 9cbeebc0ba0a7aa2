using System.Collections.Generic;

/// <summary>
/// Config of the walking people (human.json "human"): the speed, output and extraCount upgrade
/// values, each a UnitValueConfig block {cost, effect, maxLevel, level, unlockLevel}. speed is the
/// seconds between automatic spawns, output the gold per person, extraCount the chance of a spawn
/// bonus of extraCount.count people.
/// </summary>
public class HumanConfig : UnitConfig
{
    public static UnitValueType[] Types = new UnitValueType[]
    {
        new UnitValueType("speed", UnitCalculate.CostIgnoreBuy, UnitCalculate.EffectAddMultiply, "UnitValueConfig"),
        new UnitValueType("output", UnitCalculate.CostIgnoreBuy, UnitCalculate.EffectAddMultiply, "UnitValueConfig"),
        new UnitValueType("extraCount", UnitCalculate.CostIgnoreBuy, UnitCalculate.EffectAddMultiply, "HumanExtraCountValueConfig"),
    };

    public override UnitValueType[] types
    {
        get { return Types; }
    }

    public HumanConfig(Dictionary<string, object> parameters)
    {
        initialize(parameters);
    }

    public UnitValueConfig speed
    {
        get { return values["speed"]; }
    }

    public UnitValueConfig output
    {
        get { return values["output"]; }
    }

    public HumanExtraCountValueConfig extraCount
    {
        get { return (HumanExtraCountValueConfig)values["extraCount"]; }
    }

    public int speedMaxLevel
    {
        get { return speed.maxLevel; }
    }

    public int outputMaxLevel
    {
        get { return output.maxLevel; }
    }

    public int extraCountMaxLevel
    {
        get { return extraCount.maxLevel; }
    }
}

/// <summary>
/// The extraCount value: its effect is the chance, count the people the bonus adds.
/// </summary>
public class HumanExtraCountValueConfig : UnitValueConfig
{
    public int count { get; private set; }

    public override void initialize(Dictionary<string, object> parameters, int costType = 1, int effectType = 3)
    {
        base.initialize(parameters, costType, effectType);
        count = DictionaryConvert.intValue(parameters, "count", 1);
    }
}

/*
 * Exposes the people's three upgradeable values: speed, output and extraCount. For each it gives
 * the current effect, upgrade cost, level and max-level flag, all read from that value's entry in
 * the inherited values collection. reloadData fills those entries from saved parameters or from
 * the config. The upgrade methods pass a level to the base upgradeLevel under the same key.
 */
using System.Collections.Generic;

/// <summary>
/// Upgrade levels of the walking people and the values they give, saved as
/// {id, speed:{level}, output:{level}, extraCount:{level}}.
/// </summary>
public class HumanData : UnitData<HumanConfig>
{
    public override UnitValueType[] types
    {
        get { return HumanConfig.Types; }
    }

    /// <summary>
    /// These key strings are shared with the upgrade methods and the saved shape. A key changed in
    /// only one place looks up a different entry.
    /// </summary>
    private UnitValueData speedData
    {
        get { return values["speed"]; }
    }

    private UnitValueData outputData
    {
        get { return values["output"]; }
    }

    private UnitValueData extraCountData
    {
        get { return values["extraCount"]; }
    }

    public float speed
    {
        // effect is narrowed to float here, while output and extraCount stay double.
        get { return (float)speedData.effect; }
    }

    public double output
    {
        get { return outputData.effect; }
    }

    public double extraCount
    {
        get { return extraCountData.effect; }
    }

    public double speedCost
    {
        get { return speedData.cost; }
    }

    public double outputCost
    {
        get { return outputData.cost; }
    }

    public double extraCountCost
    {
        get { return extraCountData.cost; }
    }

    public int speedLevel
    {
        get { return speedData.level; }
    }

    public int outputLevel
    {
        get { return outputData.level; }
    }

    public int extraCountLevel
    {
        get { return extraCountData.level; }
    }

    public bool isSpeedMaxLevel
    {
        get { return speedData.isMaxLevel; }
    }

    public bool isOutputMaxLevel
    {
        get { return outputData.isMaxLevel; }
    }

    public bool isExtraCountMaxLevel
    {
        get { return extraCountData.isMaxLevel; }
    }

    /// <summary>
    /// Saved data when there is any, else the config's starting levels.
    /// </summary>
    public void reloadData(Dictionary<string, object> parameters, HumanConfig config)
    {
        if (DictionaryConvert.isEmpty(parameters))
        {
            reloadDataByConfig(config);
        }
        else
        {
            reloadDataByData(parameters, config);
        }
    }

    public void upgradeSpeed(int level)
    {
        upgradeLevel("speed", level);
    }

    public void upgradeOutput(int level)
    {
        upgradeLevel("output", level);
    }

    public void upgradeExtraCount(int level)
    {
        upgradeLevel("extraCount", level);
    }
}

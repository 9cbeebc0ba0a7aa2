/*
 * Tracks one upgradable value's level and caches its cost, effect and next-level effect from a
 * UnitValueConfig; every level change recomputes all three.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 单元数据
/// </summary>
public class UnitValueData
{
    public UnitValueConfig config;
    public Dictionary<string, object> cacheData;

    public double cost { get; private set; }
    public double effect { get; private set; }
    public double nextEffect { get; private set; }
    public int level { get; private set; }
    public bool isMaxLevel { get { return this.level >= this.config.maxLevel; } }

    public UnitValueData()
    {
        this.cacheData = new Dictionary<string, object>();
    }

    //  获取数据
    public void reloadDataByData(Dictionary<string, object> parameters, UnitValueConfig config)
    {
        this.config = config;
        // A saved entry without a level starts at 0, while the config path starts at the config's
        // level, which defaults to 1.
        this.level = DictionaryConvert.intValue(parameters, "level", 0);
        this.updateValue();
    }

    //  获取数据
    public void reloadDataByConfig(UnitValueConfig config)
    {
        this.config = config;
        this.level = this.config.level;
        this.updateValue();
    }

    private void updateValue()
    {
        updateProperty();
    }

    //  升级等级
    public void upgradeLevel(int lv = 1)
    {
        // Clamped to maxLevel: level 8, max 10, upgrade by 5 gives 10.
        level = Math.Min(config.maxLevel, level + lv);
        updateProperty();
    }

    //  更新属性
    private void updateProperty()
    {
        this.cost = this.config.getCost(level);
        this.effect = this.config.getEffect(level);
        // At max level the next effect repeats the current one, so it never reads past maxLevel.
        this.nextEffect = this.isMaxLevel ? this.effect : this.config.getEffect(level + 1);
    }

    //  缓存数据
    public Dictionary<string, object> toCacheData()
    {
        // Only the level is saved; cost and effect are rebuilt from the config on reload.
        this.cacheData["level"] = this.level;

        return this.cacheData;
    }
}

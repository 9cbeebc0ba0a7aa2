/*
 * Holds player level and gold settings read from one config dictionary. ReloadConfig copies the
 * scalar settings, then turns the levelPopups and baseGoldExps lists into level-keyed maps that
 * getLevelPopup and getBaseGoldExp scan, so those lookups only see data from the latest non-empty
 * reload. Each lookup returns the value of the first map entry whose level is at or above the
 * asked level, and a fixed fallback past the last entry.
 */
using System.Collections.Generic;

/// <summary>
/// 人物配置
/// </summary>
public class GameUserConfig
{
    public Dictionary<string, object> Config;

    /// <summary>
    /// 最大等级
    /// </summary>
    public int maxUserLevel { get; private set; }

    /// <summary>
    /// 等级所需经验
    /// </summary>
    public double levelExp { get; private set; }

    /// <summary>
    /// 基础金币经验
    /// </summary>
    public double baseGoldExp { get; private set; }

    /// <summary>
    /// 基础金币经验
    /// </summary>
    public List<object> baseGoldExps { get; private set; }

    /// <summary>
    /// 金币经验倍率
    /// </summary>
    public double goldExpCF { get; private set; }

    /// <summary>
    /// 升级基础金币
    /// </summary>
    public double levelUpBaseGold { get; private set; }

    /// <summary>
    /// 升级金币倍率
    /// </summary>
    public double levelUpGoldCF { get; private set; }

    /// <summary>
    /// 升级广告金币倍率
    /// </summary>
    public double levelUpAdGoldCF { get; private set; }

    /// <summary>
    /// 升级钻石
    /// </summary>
    public double levelUpGem { get; private set; }

    /// <summary>
    /// 评价所需等级
    /// </summary>
    public int rateUSLevel { get; private set; }

    /// <summary>
    /// 升级弹出次数
    /// </summary>
    public List<object> levelPopups { get; private set; }

    /// <summary>
    /// 包含升级弹出
    /// </summary>
    public bool containsLevelPopup { get; private set; }

    /// <summary>
    /// 升级弹出次数
    /// </summary>
    public Dictionary<int, int> levelPopupDatas { get; private set; }

    /// <summary>
    /// 基础金币经验
    /// </summary>
    public Dictionary<int, double> baseGoldExpDatas { get; private set; }

    public GameUserConfig()
    {
        this.levelPopupDatas = new Dictionary<int, int>();
        this.baseGoldExpDatas = new Dictionary<int, double>();
    }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        // An empty config returns before anything is touched, so every setting and both maps keep
        // their values from the previous reload.
        if (DictionaryConvert.isEmpty(config))
        {
            return;
        }

        this.Config = config;

        this.maxUserLevel = DictionaryConvert.intValue(config, "maxUserLevel", 0);
        this.levelExp = DictionaryConvert.doubleValue(config, "levelExp", 0);
        this.baseGoldExp = DictionaryConvert.doubleValue(config, "baseGoldExp", 0);
        this.goldExpCF = DictionaryConvert.doubleValue(config, "goldExpCF", 0);
        this.levelUpBaseGold = DictionaryConvert.doubleValue(config, "levelUpBaseGold", 0);
        this.levelUpGoldCF = DictionaryConvert.doubleValue(config, "levelUpGoldCF", 0);
        this.levelUpAdGoldCF = DictionaryConvert.doubleValue(config, "levelUpAdGoldCF", 0);
        this.levelUpGem = DictionaryConvert.doubleValue(config, "levelUpGem", 0);
        this.rateUSLevel = DictionaryConvert.intValue(config, "rateUSLevel", 0);
        this.levelPopups = DictionaryConvert.listValue(config, "levelPopups");
        this.baseGoldExps = DictionaryConvert.listValue(config, "baseGoldExps");

        // The map is cleared before refilling so levels dropped from a new config do not linger; a
        // repeated level overwrites the earlier entry instead of throwing, since the indexer is
        // used rather than Add.
        this.levelPopupDatas.Clear();
        if (this.levelPopups != null)
        {
            foreach (object item in this.levelPopups)
            {
                // Each list entry is treated as a dictionary with a level key and a count key,
                // passing 0 as the default for both.
                Dictionary<string, object> dic = ObjectConvert.toDictionary(item);
                this.levelPopupDatas[DictionaryConvert.intValue(dic, "level", 0)] = DictionaryConvert.intValue(dic, "count", 0);
            }
        }

        this.baseGoldExpDatas.Clear();
        if (this.baseGoldExps != null)
        {
            foreach (object item in this.baseGoldExps)
            {
                Dictionary<string, object> dic = ObjectConvert.toDictionary(item);
                this.baseGoldExpDatas[DictionaryConvert.intValue(dic, "level", 0)] = DictionaryConvert.doubleValue(dic, "base", 0);
            }
        }

        // Computed after the map is rebuilt, so it is true only when the latest list yielded at
        // least one entry.
        this.containsLevelPopup = this.levelPopupDatas.Count > 0;
    }

    /// <summary>
    /// 获取等级弹出次数
    /// </summary>
    /// <returns></returns>
    public int getLevelPopup(int level)
    {
        // The scan follows the map's enumeration order, so results depend on entries being listed
        // by ascending level: with entries 5→1 then 10→2, level 3 gets 1, level 7 gets 2 and level
        // 12 falls through to 10.
        foreach (KeyValuePair<int, int> item in this.levelPopupDatas)
        {
            if (level <= item.Key)
            {
                return item.Value;
            }
        }

        return 10;
    }

    /// <summary>
    /// 获取基础金币经验量
    /// </summary>
    /// <returns></returns>
    public double getBaseGoldExp(int level)
    {
        // Same first-at-or-above scan as getLevelPopup: with entries 10→0.1 then 20→0.2, level 15
        // gets 0.2 and level 25 gets the fallback.
        foreach (KeyValuePair<int, double> item in this.baseGoldExpDatas)
        {
            if (level <= item.Key)
            {
                return item.Value;
            }
        }

        return 0.05f;
    }
}

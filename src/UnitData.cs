/*
 * Runtime state of a unit: a config of type T plus one UnitValueData for each key in types. A
 * reload, from saved parameters or from the config alone, binds every value to the matching
 * UnitValueConfig, runs a subclass hook and then updateValue, which looks up an ObjectConfig when
 * objectTypeKey is set. toCacheData writes the id and each value's cache into one reused
 * dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// 单元数据
/// </summary>
public class UnitData<T> where T : UnitConfig
{
    public T config;
    public Dictionary<string, object> cacheData;
    public ObjectConfig objectConfig;

    public int id { get; private set; }
    public Dictionary<string, UnitValueData> values { get; private set; }
    public virtual UnitValueType[] types { get { return null; } }
    public virtual string objectTypeKey { get { return null; } }

    public UnitData()
    {
        this.values = new Dictionary<string, UnitValueData>();
        this.cacheData = new Dictionary<string, object>();

        // types is virtual and read in the base constructor, so a subclass override runs before
        // the subclass's own constructor body; the base value is null, so a subclass must provide
        // it.
        foreach (UnitValueType type in this.types)
        {
            this.values[type.key] = new UnitValueData();
        }
    }

    //  重载数据
    public void reloadDataByData(Dictionary<string, object> parameters, Dictionary<int, T> configs)
    {
        this.id = DictionaryConvert.intValue(parameters, "id");
        // configs must hold an entry for the id read here, or the lookup throws before config or
        // values change.
        this.reloadDataByData(parameters, configs[this.id]);
    }

    //  重载数据
    public void reloadDataByData(Dictionary<string, object> parameters, T config)
    {
        this.id = DictionaryConvert.intValue(parameters, "id");
        this.config = config;

        foreach (KeyValuePair<string, UnitValueData> item in values)
        {
            // Every key in values must also exist in config.values; null is passed as the fallback
            // when the saved sub-dictionary is missing.
            item.Value.reloadDataByData(DictionaryConvert.dictionaryValue(parameters, item.Key, null), this.config.values[item.Key]);
        }

        this.reloadDataOverByData(parameters);
        this.updateValue();
    }

    public virtual void reloadDataOverByData(Dictionary<string, object> parameters)
    {
        
    }

    //  重载数据
    public void reloadDataByConfig(T config)
    {
        this.config = config;
        this.id = this.config.id;

        foreach (KeyValuePair<string, UnitValueData> item in values)
        {
            item.Value.reloadDataByConfig(this.config.values[item.Key]);
        }

        this.reloadDataOverByConfig();
        this.updateValue();
    }

    public virtual void reloadDataOverByConfig()
    {
        
    }

    //  更新属性
    protected virtual void updateValue()
    {
        if (this.objectTypeKey == null)
        {
            return;
        }

        this.objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(this.objectTypeKey, this.id);
    }

    //  升级等级
    public virtual void upgradeLevel(string key, int level = 1)
    {
        this.values[key].upgradeLevel(level);
    }

    //  升级到满级
    public void upgradeMaxLevel()
    {
        foreach (KeyValuePair<string, UnitValueData> item in values)
        {
            // maxLevel is passed as an increment, which upgradeLevel clamps: level 3 with max 10
            // gives min(10, 13) = 10.
            item.Value.upgradeLevel(item.Value.config.maxLevel);
        }
    }

    //  缓存数据
    public virtual Dictionary<string, object> toCacheData()
    {
        // The same dictionary is returned on every call, so callers that keep it see later writes.
        this.cacheData["id"] = this.id;

        foreach (KeyValuePair<string, UnitValueData> item in values)
        {
            this.cacheData[item.Key] = item.Value.toCacheData();
        }

        return this.cacheData;
    }
}

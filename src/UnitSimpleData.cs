/*
 * Base for small data objects tied to a config of type T: each reload stores the config, fills
 * state through a subclass hook, and ends in updateValue. reloadData picks the saved-data path
 * when parameters is given and the config-only path when it is null.
 */
using System.Collections.Generic;

/// <summary>
/// 单元极简数据
/// </summary>
public class UnitSimpleData<T> where T : new()
{
    public T config { get; protected set; }
    public Dictionary<string, object> cacheData;

    /// <summary>
    /// 重载数据
    /// </summary>
    /// <param name="parameters">数据</param>
    /// <param name="config">配置</param>
    public void reloadData(Dictionary<string, object> parameters, T config)
    {
        this.config = config;

        if (parameters == null)
        {
            this.reloadDataByConfig();
        }
        else
        {
            this.reloadDataByData(parameters);
        }
        this.updateValue();
    }

    /// <summary>
    /// 使用数据重载数据
    /// </summary>
    /// <param name="parameters">数据</param>
    /// <param name="config">配置</param>
    public void reloadByData(Dictionary<string, object> parameters, T config)
    {
        this.config = config;

        this.reloadDataByData(parameters);
        this.updateValue();
    }

    /// <summary>
    /// 使用配置重载数据
    /// </summary>
    /// <param name="config">配置</param>
    public void reloadByConfig(T config)
    {
        this.config = config;

        this.reloadDataByConfig();
        this.updateValue();
    }

    protected virtual void reloadDataByData(Dictionary<string, object> parameters)
    {

    }

    protected virtual void reloadDataByConfig()
    {

    }

    protected virtual void updateValue()
    {
        // A fresh empty dictionary replaces the cache on every reload, so toCacheData returns
        // nothing unless an override fills cacheData after calling this.
        this.cacheData = new Dictionary<string, object>();
    }

    public virtual Dictionary<string, object> toCacheData()
    {
        return this.cacheData;
    }
}

/*
 * Parses the config's "config" section, keyed by resource ids as strings, into ResourceConfig
 * objects, and creates one ResourceData per configured id. Each comes from the saved "main" entry
 * if present, otherwise from initData.main, otherwise from a minimal record holding just the id.
 * SaveCacheData writes each resource's Data back into "main" under its id string. CleanCacheData
 * clears the data and asks ObjectDataHandler to clean its "resource" entries.
 */
using UnityEngine;
using System.Collections.Generic;

internal sealed class ResourceDataHandler : DataHandler<ResourceDataHandler>
{
    public const string WebSocketModuleResource = "Resource";

    private Dictionary<int, ResourceConfig> _resourceConfigs;
    private Dictionary<int, ResourceData> _resourceDatas;

    public Dictionary<int, ResourceData> resourceDatas { get { return _resourceDatas; } }

    protected override void OnInit()
    {
        _resourceConfigs = new Dictionary<int, ResourceConfig>();
        _resourceDatas = new Dictionary<int, ResourceData>();
        _configRelativeURL = "resource.json";
        _tableName = "resource";
    }

    public override void CleanCacheData()
    {
        _resourceDatas.Clear();
        ConfigHandler<ObjectDataHandler>.Instance.CleanDataByType("resource");
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        //load resourceConfigs
        _resourceConfigs.Clear();
        foreach (var item in _config.dictionaryValue("config"))
        {
            var cc = new ResourceConfig();
            // Add throws if two config keys convert to the same int.
            _resourceConfigs.Add(item.Key.toInt(), cc);
            cc.ReloadConfig(item.Value.toDictionary());
        }
    }

    /// <summary>
    /// Not cleared first, so a second load without CleanCacheData fails on Add with a duplicate
    /// key. With no "main" in _userData every resource takes its default.
    /// </summary>
    protected override void OnLoadUserData()
    {
        //load resourceDatas
        var config = _config.dictionaryValue("config");
        // Saved entries use the same string keys as the config section.
        var readOnlyResourceDic = _userData.dictionaryValue("main");
        foreach (var item in config)
        {
            var cd = new ResourceData();
            _resourceDatas.Add(item.Key.toInt(), cd);
            object data = null;
            if (readOnlyResourceDic != null && readOnlyResourceDic.TryGetValue(item.Key, out data))
            {
                cd.ReloadData(data.toDictionary());
                continue;
            }
            // Example: id "3" with no saved entry and no initData entry gets {"id": "3"}, with the
            // id kept as the config's string key.
            var defaultData = _config.dictionaryValue("initData").dictionaryValue("main").dictionaryValue(item.Key) ?? new Dictionary<string, object>
            {
                {"id", item.Key}
            };
            cd.ReloadData(defaultData);
        }
    }

    public override void SaveCacheData()
    {
        // Creates "main" on first save. Entries are only overwritten, so a saved id that is no
        // longer configured keeps its old value.
        var main = _userData.dictionaryValue("main");
        if (main == null)
        {
            main = new Dictionary<string, object>();
            _userData["main"] = main;
        }
        foreach (var item in _resourceDatas)
        {
            main[item.Key.ToString()] = item.Value.Data;
        }

        base.SaveCacheData();
    }

    public ResourceConfig GetCacheConfig(int id)
    {
        return _resourceConfigs.objectValue(id, null);
    }

    public ResourceData GetCacheData(int id)
    {
        return _resourceDatas.objectValue(id, null);
    }

    /// <summary>
    /// The id must be configured, because GetCacheData's result is used without a null check;
    /// GetLackCount below has the same precondition.
    /// </summary>
    public bool CheckEnough(int id, double cost)
    {
        return GetCacheData(id).CheckEnough(cost);
    }

    public double GetLackCount(int id, double cost)
    {
        return GetCacheData(id).GetLackCount(cost);
    }

    /// <summary>
    /// Reloads from the initData default only, with no minimal fallback as in OnLoadUserData, then
    /// saves the whole resource cache.
    /// </summary>
    public void resetResource(int id)
    {
        ResourceData cd = GetCacheData(id);
        Dictionary<string, object> defaultData = _config.dictionaryValue("initData").dictionaryValue("main").dictionaryValue(id + "");
        cd.ReloadData(defaultData);
        SaveCacheData();
    }
}

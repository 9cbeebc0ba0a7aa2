/*
 * Loads disaster definitions from a JSON config and merges them with the player's saved disaster
 * progress. The config has two lists, "property" and "eventTask". OnLoadConfig turns each list
 * into configs keyed by id. OnLoadUserData then builds one DisasterData per id for each list:
 * saved entries are restored first, and config entries with no saved entry are created fresh. The
 * merged result is written back into _userData under the same key. OnLoadConfig must run before
 * OnLoadUserData, because the merge reads the config dictionaries.
 */
using System.Collections.Generic;


public sealed class DisasterDataHandler : DataHandler<DisasterDataHandler>
{
    /// <summary>
    /// Configs from the "property" list, keyed by each config's id. A later entry with a duplicate
    /// id replaces the earlier one.
    /// </summary>
    private Dictionary<int, DisasterConfig> _disasterConfigs;
    private Dictionary<int, DisasterData> _disasterDatas;
    /// <summary>
    /// Configs from the "eventTask" list. They are kept in their own dictionary so this set loads
    /// and saves under its own user-data key ("eventTaskList") rather than "list".
    /// </summary>
    private Dictionary<int, DisasterConfig> _eventTaskDisasterConfigs;
    private Dictionary<int, DisasterData> _eventTaskDisasterDatas;
    public Dictionary<int, DisasterData> disasterDatas
    {
        get
        {
            return _disasterDatas;
        }
    }
    /// <summary>
    /// A snapshot of _disasterDatas values taken in OnLoadUserData. Each reload replaces the array
    /// rather than updating it.
    /// </summary>
    public DisasterData[] disasterDataArray
    {
        get;
        private set;
    }
    public List<DisasterData> disasterDataList
    {
        get;
        private set;
    }
    public Dictionary<int, DisasterData> eventTaskDisasterDatas
    {
        get
        {
            return _eventTaskDisasterDatas;
        }
    }
    public DisasterData[] eventTaskDisasterDataArray
    {
        get;
        private set;
    }
    protected override void OnInit()
    {
        _configRelativeURL = "disaster.json";
        _tableName = "disaster";
        hasTableExtraPrefix = true;
        hasConfigExtraPrefix = true;
        needClearDataByRebirth = true;
        _disasterConfigs = new Dictionary<int, DisasterConfig>();
        _disasterDatas = new Dictionary<int, DisasterData>();
        _eventTaskDisasterConfigs = new Dictionary<int, DisasterConfig>();
        _eventTaskDisasterDatas = new Dictionary<int, DisasterData>();
    }
    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        _disasterConfigs.Clear();
        _eventTaskDisasterConfigs.Clear();
        var propertyList = DictionaryConvert.listValue<string, object>(_config, "property", null);
        foreach (var item in propertyList)
        {
            var config = new DisasterConfig();
            config.initialize(ObjectConvert.toDictionary(item, null));
            _disasterConfigs[config.id] = config;
        }

        _eventTaskDisasterConfigs.Clear();
        var eventTaskList = DictionaryConvert.listValue<string, object>(_config, "eventTask", null);
        foreach (var item1 in eventTaskList)
        {
            var config = new DisasterConfig();
            config.initialize(ObjectConvert.toDictionary(item1, null));
            _eventTaskDisasterConfigs[config.id] = config;
        }
    }
    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        _disasterDatas.Clear();
        _eventTaskDisasterDatas.Clear();
        // This relies on _disasterConfigs already being filled, since every config id without
        // saved data is built from its config here.
        loadUserData("list", _disasterDatas, _disasterConfigs);
        disasterDataArray = DictionaryConvert.getValues(_disasterDatas);
        disasterDataList = DictionaryConvert.getValuesList(_disasterDatas);
        loadUserData("eventTaskList", _eventTaskDisasterDatas, _eventTaskDisasterConfigs);
        eventTaskDisasterDataArray = DictionaryConvert.getValues(_eventTaskDisasterDatas);
        // The flag and upgradeMaxLevel are applied after the merge, so they reach both restored
        // entries and entries built from config.
        foreach (var data in eventTaskDisasterDataArray)
        {
            data.isEventTask = true;
            data.upgradeMaxLevel();
        }
    }
    public override void SaveCacheData()
    {
        foreach (var pair in _disasterDatas)
        {
            pair.Value.toCacheData();
        }

        foreach (var pair in _eventTaskDisasterDatas)
        {
            pair.Value.toCacheData();
        }

        base.SaveCacheData();
    }
    /// <summary>
    /// Merges saved and config data into cds and then re-caches it. Example: configs with ids
    /// {1,2,3} and saved entries for 1 and 2 give restored 1 and 2 plus a new entry 3 built from
    /// config, so the cached list holds three entries.
    /// </summary>
    private void loadUserData(string key, Dictionary<int, DisasterData> cds, Dictionary<int, DisasterConfig> ccs)
    {
        var savedList = DictionaryConvert.listValue<string, object>(_userData, key, null);
        if (savedList != null)
        {
            foreach (var item in savedList)
            {
                var loadedData = new DisasterData();
                // Saved entries are keyed by the id they report after reloading. A later duplicate
                // id overwrites an earlier one, and a saved id with no matching config is still
                // kept.
                loadedData.reloadDataByData(ObjectConvert.toDictionary(item, null), ccs);
                cds[loadedData.id] = loadedData;
            }
        }

        foreach (var configPair in ccs)
        {
            DisasterData data = null;
            // Saved data takes priority. Only config ids missing from cds get a fresh
            // DisasterData.
            if (!cds.TryGetValue(configPair.Key, out data))
            {
                data = new DisasterData();
                data.reloadDataByConfig(configPair.Value);
                cds[data.id] = data;
            }
        }

        // Rewrites the key so _userData holds the merged set, including the defaults that were
        // just built from config.
        cacheUserData(key, cds);
    }
    public void cacheUserData(string key, Dictionary<int, DisasterData> cds)
    {
        var cacheList = new List<object>();
        foreach (var pair in cds)
        {
            cacheList.Add(pair.Value.toCacheData());
        }

        _userData[key] = cacheList;
    }
}

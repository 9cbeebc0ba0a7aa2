/*
 * Loads house configs from the "property" list keyed by id, then builds one HouseData per house.
 * Saved entries from the user-data "list" come first, and config defaults fill in any configured
 * house with no saved entry. The merged set is written back to "list" at load and exposed as a
 * dictionary plus array and list snapshots.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class HouseDataHandler : DataHandler<HouseDataHandler>
{
    private Dictionary<int, HouseConfig> _houseConfigs;
    private Dictionary<int, HouseData> _houseDatas;

    public Dictionary<int, HouseData> houseDatas { get { return _houseDatas; } }
    /// <summary>
    /// houseDataArray and houseDataList are set only in OnLoadUserData, so later additions to
    /// _houseDatas do not appear in them.
    /// </summary>
    public HouseData[] houseDataArray { get; private set; }
    public List<HouseData> houseDataList { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "house.json";
        _tableName = "house";
        hasTableExtraPrefix = true;
        needClearDataByRebirth = true;

        _houseConfigs = new Dictionary<int, HouseConfig>();
        _houseDatas = new Dictionary<int, HouseData>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        //load _houseConfigs
        _houseConfigs.Clear();
        // A later config entry with the same id replaces an earlier one.
        foreach (var cc in _config.listValue("property"))
        {
            var hc = new HouseConfig(cc.toDictionary());
            _houseConfigs[hc.id] = hc;
        }
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        //load _houseDatas
        _houseDatas.Clear();
        // Configs must already be loaded, since defaults are built from _houseConfigs.
        loadUserData("list", _houseDatas, _houseConfigs);

        houseDataArray = _houseDatas.getValues();
        houseDataList = _houseDatas.getValuesList();
    }

    public override void SaveCacheData()
    {
        foreach (var item in _houseDatas)
        {
            item.Value.toDictionary();
        }

        base.SaveCacheData();
    }

    /// <summary>
    /// Saved entries are added whether or not their id is still configured, and a later saved entry
    /// overwrites an earlier one with the same id; config then adds only the ids still missing.
    /// </summary>
    private void loadUserData(string key, Dictionary<int, HouseData> cds, Dictionary<int, HouseConfig> ccs)
    {
        var clds = _userData.listValue(key);
        if (clds != null)
        {
            foreach (var cld in clds)
            {
                var cd = new HouseData();
                cd.reloadDataByData(cld.toDictionary(), ccs);
                cds[cd.id] = cd;
            }
        }

        foreach (var item in ccs)
        {
            HouseData cd = null;
            if (!cds.TryGetValue(item.Key, out cd))
            {
                cd = new HouseData();
                cd.reloadDataByConfig(item.Value);
                cds[cd.id] = cd;
            }
        }

        // Rewrites the key right away, so a first load stores entries for houses that had none.
        cacheUserData(key, cds);
    }

    /// <summary>
    /// Replaces the whole list under the key with a fresh serialisation of every HouseData; nothing
    /// is merged with the old list.
    /// </summary>
    public void cacheUserData(string key, Dictionary<int, HouseData> cds)
    {
        List<object> clds = new List<object>();
        foreach (var item in cds)
        {
            clds.Add(item.Value.toDictionary());
        }
        _userData[key] = clds;
    }
}

/*
 * Builds one HumanConfig from the config's "human" section and one HumanData from the user-data
 * "human" entry, then replaces that entry with humanData.toCacheData().
 */
using UnityEngine;

public sealed class HumanDataHandler : DataHandler<HumanDataHandler>
{
    public HumanData humanData;
    public HumanConfig humanConfig;

    protected override void OnInit()
    {
        _configRelativeURL = "human.json";
        _tableName = "human";
        hasTableExtraPrefix = true;
        hasConfigExtraPrefix = true;
        needClearDataByRebirth = true;
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        humanConfig = new HumanConfig(_config.dictionaryValue("human"));
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        humanData = new HumanData();
        // Needs humanConfig from OnLoadConfig, so the config must load before user data.
        humanData.reloadData(_userData.dictionaryValue("human"), humanConfig);
        _userData["human"] = humanData.toCacheData();
    }

    public override void SaveCacheData()
    {
        humanData.toCacheData();
        base.SaveCacheData();
    }



}

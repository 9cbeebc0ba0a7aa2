using System.Collections.Generic;

/// <summary>
/// The player's level and experience in the world being played, with the level config of
/// user.json. The "user" table is kept per world and starts over on a rebirth; a world never
/// saved starts from the config's "initData".
/// </summary>
public sealed class UserDataHandler : DataHandler<UserDataHandler>
{
    public GameUserData GameUserData { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = "user.json";
        _tableName = "user";
        hasTableExtraPrefix = true;
        needClearDataByRebirth = true;
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        GameUserData = new GameUserData();
        GameUserData.ReloadConfig(DictionaryConvert.dictionaryValue(_config, "user", null));
        GameUserData.ReloadData(DictionaryConvert.dictionaryValue(_userData, "user", null));
        _userData["user"] = GameUserData.toDictionary();
    }

    public override void SaveCacheData()
    {
        _userData["user"] = GameUserData.toDictionary();
        base.SaveCacheData();
    }

    /// <summary>
    /// The level reached in another world, read from that world's saved table; 0 for a world
    /// never played.
    /// </summary>
    public int getOtherEventUserLevel(string eventKey)
    {
        string currentKey = string.IsNullOrEmpty(DataHandlerUtils.ExtraPrefix) ? EventUIData.EventTypeNameMain : DataHandlerUtils.ExtraPrefix;
        if (eventKey == currentKey)
        {
            return GameUserData.userLevel;
        }

        // The table key DataHandler uses for a world: "user" in main, "event1_user" in event1.
        string tableKey = eventKey == EventUIData.EventTypeNameMain ? _tableName : eventKey + "_" + _tableName;
        string json = PlayerPrefsUtils.GetString(tableKey);
        if (json == null)
        {
            return 0;
        }
        Dictionary<string, object> data = JsonParse.DeserializeObject<Dictionary<string, object>>(json);
        return DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(data, "user", null), "level", 0);
    }
}

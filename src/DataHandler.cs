using System.Collections.Generic;

/// <summary>
/// A config handler that also keeps the player's data of its module: one table, stored as JSON in
/// PlayerPrefs under the table name. A table or config with the extra-prefix flag has one copy per
/// world, chosen by DataHandlerUtils.ExtraPrefix (empty for the main world).
/// </summary>
public abstract class DataHandler<T> : ConfigHandler<T>, IDataHandler where T : new()
{
    protected string _tableName;
    protected Dictionary<string, object> _userData = new Dictionary<string, object>();

    protected bool hasTableExtraPrefix;
    protected bool hasConfigExtraPrefix;
    protected bool needClearDataByRebirth;

    /// <summary>
    /// "house" in the main world, "event1_house" in world event1.
    /// </summary>
    private string tableKey
    {
        get
        {
            if (!hasTableExtraPrefix || string.IsNullOrEmpty(DataHandlerUtils.ExtraPrefix))
            {
                return _tableName;
            }
            return DataHandlerUtils.ExtraPrefix + "_" + _tableName;
        }
    }

    /// <summary>
    /// Drops what was built from the last load and reads the table again. A table never saved
    /// starts as a copy of the config's "initData", or empty.
    /// </summary>
    public virtual void ReloadUserData()
    {
        CleanCacheData();
        string json = PlayerPrefsUtils.GetString(tableKey);
        if (json == null)
        {
            Dictionary<string, object> initData = DictionaryConvert.dictionaryValue(_config, "initData", null);
            json = initData == null ? null : JsonParse.SerializeObject(initData);
        }
        _userData = json == null ? new Dictionary<string, object>() : JsonParse.DeserializeObject<Dictionary<string, object>>(json);
        OnLoadUserData();
    }

    protected virtual void OnLoadUserData()
    {
    }

    /// <summary>
    /// Lets a handler drop the objects it built from its data before they are loaded again.
    /// </summary>
    public virtual void CleanCacheData()
    {
    }

    public void SaveUserData()
    {
        PlayerPrefsUtils.SetString(tableKey, JsonParse.SerializeObject(_userData));
    }

    /// <summary>
    /// Handlers copy their objects into _userData first, then call this.
    /// </summary>
    public virtual void SaveCacheData()
    {
        SaveUserData();
    }

    public object GetUserData(string key)
    {
        return DictionaryConvert.objectValue(_userData, key);
    }

    public void SetUserData(string key, object value, bool save = true)
    {
        _userData[key] = value;
        if (save)
        {
            SaveUserData();
        }
    }

    public void DelUserData(string key)
    {
        _userData.Remove(key);
        SaveUserData();
    }

    /// <summary>
    /// Deletes the stored table, so the next load starts from the defaults again.
    /// </summary>
    public virtual void DropDB()
    {
        _userData = new Dictionary<string, object>();
        PlayerPrefsUtils.DeleteKey(tableKey);
    }

    /// <summary>
    /// A world's data is wiped when it starts over; only the tables kept per world and cleared by
    /// a rebirth are touched.
    /// </summary>
    public void ClearGameDataByPrefix()
    {
        if (hasTableExtraPrefix && needClearDataByRebirth)
        {
            DropDB();
        }
    }

    /// <summary>
    /// A config kept per world is read from the world's folder ("event1/human.json"); the main
    /// world reads the plain file.
    /// </summary>
    public void ReloadConfigByPrefix()
    {
        if (!hasConfigExtraPrefix)
        {
            return;
        }
        configLoaded = false;
        string prefix = DataHandlerUtils.ExtraPrefix;
        LoadConfig(string.IsNullOrEmpty(prefix) ? _configRelativeURL : prefix + "/" + _configRelativeURL);
    }

    public void ReloadUserDataByPrefix()
    {
        if (hasTableExtraPrefix)
        {
            ReloadUserData();
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// Saved state of one world (event): unlock status, the offline time counted for it, the clear
/// flag set by a rebirth, and its timed task and rebirth progress when the config has them (both
/// keyed by the world's Key in EventConfigRoot).
/// </summary>
public class EventData : BaseEventData
{
    private Dictionary<string, object> _cacheData = new Dictionary<string, object>();

    public EventConfig config { get; private set; }

    public int id
    {
        get { return config.Id; }
    }

    /// <summary>
    /// global::EventStatus: Lock (1) or Unlock (2).
    /// </summary>
    public int status { get; set; }

    public bool needClearData { get; set; }

    /// <summary>
    /// Seconds spent away from this world that have not been paid out yet.
    /// </summary>
    public int offlineDuration { get; set; }

    /// <summary>
    /// When the player left this world; 0 while it is being played.
    /// </summary>
    public int lastOfflineTime { get; set; }

    public EventUIData uiData { get; set; }

    public EventTaskData taskData { get; private set; }

    public EventRebirthData rebirthData { get; private set; }

    public bool containsTask
    {
        get { return taskData != null; }
    }

    public bool containsRebirth
    {
        get { return rebirthData != null; }
    }

    /// <summary>
    /// The resource id of this world's gold.
    /// </summary>
    public int goldKey
    {
        get { return config.GoldKey; }
    }

    public string goldObjectKey
    {
        get { return ConfigHandler<ObjectDataHandler>.Instance.GetObjectKey(ObjectDataHandler.ObjectTypeResource, goldKey); }
    }

    public ObjectConfig objectConfig
    {
        get { return ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(config.Key); }
    }

    /// <summary>
    /// Loads saved data; the config is found by the saved id.
    /// </summary>
    public void reloadData(Dictionary<string, object> data, EventConfigRoot configRoot)
    {
        int savedId = DictionaryConvert.intValue(data, "id", 0);
        EventConfig eventConfig = null;
        foreach (EventConfig item in configRoot.Events)
        {
            if (item.Id == savedId)
            {
                eventConfig = item;
            }
        }
        reloadDataByConfig(eventConfig, configRoot);

        status = DictionaryConvert.intValue(data, "status", status);
        needClearData = DictionaryConvert.boolValue(data, "needClearData", false);
        offlineDuration = DictionaryConvert.intValue(data, "offlineDuration", 0);
        lastOfflineTime = DictionaryConvert.intValue(data, "lastOfflineTime", 0);
        if (containsTask)
        {
            taskData.reloadData(DictionaryConvert.dictionaryValue(data, "task", null), taskData.config);
        }
        if (containsRebirth)
        {
            rebirthData.reloadData(DictionaryConvert.dictionaryValue(data, "rebirth", null), rebirthData.config);
        }
    }

    /// <summary>
    /// Fresh data for a world with nothing saved: the main world starts unlocked, the others
    /// locked.
    /// </summary>
    public void reloadDataByConfig(EventConfig eventConfig, EventConfigRoot configRoot)
    {
        config = eventConfig;
        status = config.Key == EventUIData.EventTypeNameMain ? global::EventStatus.Unlock : global::EventStatus.Lock;
        needClearData = false;
        offlineDuration = 0;
        lastOfflineTime = 0;

        taskData = null;
        EventTaskConfig taskConfig;
        if (configRoot.Task.TryGetValue(config.Key, out taskConfig))
        {
            taskData = new EventTaskData();
            taskData.reloadData(null, taskConfig);
        }

        rebirthData = null;
        EventRebirthConfig rebirthConfig;
        if (configRoot.Rebirth.TryGetValue(config.Key, out rebirthConfig))
        {
            rebirthData = new EventRebirthData();
            rebirthData.reloadData(null, rebirthConfig);
        }
    }

    /// <summary>
    /// Reuses one dictionary, so every call returns the same, updated instance.
    /// </summary>
    public Dictionary<string, object> toDictionary()
    {
        _cacheData["id"] = id;
        _cacheData["status"] = status;
        _cacheData["needClearData"] = needClearData;
        _cacheData["offlineDuration"] = offlineDuration;
        _cacheData["lastOfflineTime"] = lastOfflineTime;
        if (containsTask)
        {
            _cacheData["task"] = taskData.toCacheData();
        }
        if (containsRebirth)
        {
            _cacheData["rebirth"] = rebirthData.toCacheData();
        }
        return _cacheData;
    }

    /// <summary>
    /// Adds play time to the timed task; true only on the frame the task completes.
    /// </summary>
    public bool upgradeTaskByTime(float dt)
    {
        if (!containsTask || taskData.complete)
        {
            return false;
        }
        taskData.upgradeTime(dt);
        return taskData.complete;
    }

    /// <summary>
    /// Starts the world over after a rebirth: the timed task and the offline time are reset, the
    /// unlock status and the rebirth progress are kept.
    /// </summary>
    public void eventClearData()
    {
        if (containsTask)
        {
            taskData.reloadData(null, taskData.config);
        }
        offlineDuration = 0;
        lastOfflineTime = 0;
    }

    /// <summary>
    /// Whether a system may unlock while this world is played: the rebirth button only where the
    /// world has a rebirth config.
    /// </summary>
    public bool updateUnlockSystem(string system)
    {
        return system != UnlockSystemDataHandler.EventRebirthSystem || containsRebirth;
    }
}

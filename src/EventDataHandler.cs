/*
 * Tracks the player's event entries, built from a protobuf event config plus saved user data.
 * OnLoadConfig parses the config, and OnLoadUserData must run after it. That step restores saved
 * entries, adds config events with no saved entry, sorts all of them by config Order into
 * allEventDataList, and writes them back to _userData["list"]. Callers change an entry's state
 * (unlocking it, or stamping and accumulating offline time) through the handler. Each of those
 * calls ends with SaveCacheData.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// Numeric states used by EventData.status.
/// </summary>
public class EventStatus
{
    /// <summary>
    /// unlockEvent acts only on Lock, so an event in None cannot move to Unlock through it.
    /// </summary>
    public const int None = 0;
    public const int Lock = 1;
    public const int Unlock = 2;
}
public sealed class EventDataHandler : DataHandler<EventDataHandler>
{
    private Dictionary<int, EventData> _eventDatas;
    public EventConfigRoot configRoot
    {
        get;
        private set;
    }
    /// <summary>
    /// Every event sorted by config Order. updateOfflineDuration and updateLastOfflineTime search
    /// this array, and it stays null until user data loads.
    /// </summary>
    public EventData[] allEventDataList
    {
        get;
        private set;
    }
    protected override void OnInit()
    {
        _configRelativeURL = "event.bytes";
        _tableName = "event";
        isProtobuf = true;
        _eventDatas = new Dictionary<int, EventData>();
    }
    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = EventConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }
    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        var savedList = DictionaryConvert.listValue<string, object>(_userData, "list", null);
        if (savedList != null)
        {
            foreach (var item in savedList)
            {
                var loadedData = new EventData();
                loadedData.reloadData(ObjectConvert.toDictionary(item, null), configRoot);
                _eventDatas[loadedData.id] = loadedData;
            }
        }

        // Config events with no saved entry get fresh data from config, so every config event ends
        // up with an entry.
        foreach (var eventConfig in configRoot.Events)
        {
            EventData data = null;
            if (!_eventDatas.TryGetValue(eventConfig.Id, out data))
            {
                data = new EventData();
                data.reloadDataByConfig(eventConfig, configRoot);
                _eventDatas[data.id] = data;
            }
        }

        var sortedList = DictionaryConvert.getValuesList(_eventDatas);
        // List.Sort is unstable, so events that share the same Order value have no guaranteed
        // relative order.
        sortedList.Sort((EventData x, EventData y) => x.config.Order.CompareTo(y.config.Order));
        allEventDataList = sortedList.ToArray();
        cacheUserData();
    }
    /// <summary>
    /// The empty override stops the base clean step from running for this handler.
    /// </summary>
    public override void CleanCacheData()
    {
    }
    public override void SaveCacheData()
    {
        foreach (var pair in _eventDatas)
        {
            pair.Value.toDictionary();
        }

        base.SaveCacheData();
    }
    public void cacheUserData()
    {
        var cacheList = new List<object>();
        foreach (var pair in _eventDatas)
        {
            cacheList.Add(pair.Value.toDictionary());
        }

        _userData["list"] = cacheList;
    }
    public bool unlockEventById(int id)
    {
        // The dictionary indexer throws KeyNotFoundException for an id that has no entry.
        return unlockEvent(_eventDatas[id]);
    }
    /// <summary>
    /// Returns true and saves only when the event was in Lock. Example: status Unlock or None
    /// returns false and changes nothing.
    /// </summary>
    public bool unlockEvent(EventData eventData)
    {
        if (eventData.status != EventStatus.Lock)
        {
            return false;
        }

        eventData.status = EventStatus.Unlock;
        SaveCacheData();
        return true;
    }
    /// <summary>
    /// A linear scan by config Key. It returns the first match in dictionary order, or null if no
    /// entry matches.
    /// </summary>
    public EventData getEventData(string key)
    {
        foreach (var pair in _eventDatas)
        {
            if (pair.Value.config.Key == key)
            {
                return pair.Value;
            }
        }

        return null;
    }
    public void cleanUIData()
    {
        foreach (var pair in _eventDatas)
        {
            pair.Value.uiData = null;
        }
    }
    /// <summary>
    /// Pairs with updateLastOfflineTime, which stamps the start time; this method adds the elapsed
    /// time. Example: lastOfflineTime 1000 and now 1600 add 600 to offlineDuration and reset the
    /// stamp to 0. A stamp of 0 is treated as now, so it adds 0.
    /// </summary>
    public void updateOfflineDuration(EventData ed)
    {
        if (allEventDataList == null)
        {
            return;
        }

        var now = NTPManager.Instance.time;
        foreach (var data in allEventDataList)
        {
            // Matching is by reference. If ed is not in allEventDataList, nothing changes, but the
            // save below still runs.
            if (data == ed)
            {
                if (data.status == EventStatus.Unlock)
                {
                    var lastOfflineTime = data.lastOfflineTime;
                    if (lastOfflineTime == 0)
                    {
                        lastOfflineTime = now;
                    }

                    data.offlineDuration += now - lastOfflineTime;
                    data.lastOfflineTime = 0;
                }
                else
                {
                    // An event that is not unlocked has its offline tracking reset instead of
                    // accumulated.
                    data.offlineDuration = 0;
                    data.lastOfflineTime = 0;
                }

                UnityEngine.Debug.Log(string.Format("EventDataHandler.updateOfflineDuration:event.{0}, offlineDuration.{1}, lastOfflineTime.{2}", data.config.Key, data.offlineDuration, data.lastOfflineTime));

            }
        }

        SaveCacheData();
    }
    public void updateLastOfflineTime(EventData ed)
    {
        if (allEventDataList == null)
        {
            return;
        }

        var now = NTPManager.Instance.time;
        foreach (var data in allEventDataList)
        {
            if (data == ed)
            {
                if (data.status == EventStatus.Unlock)
                {
                    // Only unlocked events record a start time. Any other status clears the stamp,
                    // so a later updateOfflineDuration adds nothing.
                    data.lastOfflineTime = now;
                }
                else
                {
                    data.lastOfflineTime = 0;
                }
                UnityEngine.Debug.Log(string.Format("EventDataHandler.updateLastOfflineTime:event.{0}, offlineDuration.{1}, lastOfflineTime.{2}", data.config.Key, data.offlineDuration, data.lastOfflineTime));

            }
        }

        SaveCacheData();
    }
    public void updateEventClearData(EventData eventData, bool clearData)
    {
        // The data is cleared whatever clearData is. The flag is only recorded afterward, and then
        // the change is saved.
        eventData.eventClearData();
        eventData.needClearData = clearData;
        SaveCacheData();
    }
}

/*
 * Timed event task state. The caller supplies config on every reload, while complete, time and
 * expiredTime come either from fresh defaults or from a saved dictionary. upgradeTime accumulates
 * elapsed time until it reaches config.Target.Time and then latches complete. toCacheData writes
 * the three values back under the keys that reloadDataByData reads.
 */
using System;
using System.Collections.Generic;
using XLua;

using FairyGUI;
using UnityEngine;

[CSharpCallLua]
public class EventTaskData
{
    /// <summary>
    /// A single dictionary is reused by every toCacheData call, so each call returns the same
    /// instance holding the current values.
    /// </summary>
    private Dictionary<String, System.Object> cacheData;
    public EventTaskConfig config { get; private set; }
    public Boolean complete { get; private set; }
    public float time { get; private set; }

    public Double expiredTime;

    public EventTaskData()
    {
        cacheData = new Dictionary<string, object>();
    }

    // 通过参数重新加载数据
    public void reloadData(Dictionary<string, object> parameters, EventTaskConfig config)
    {
        // A null dictionary means there is no saved state, so the task starts incomplete with zero
        // time and zero expiredTime.
        if (parameters == null)
        {
            reloadDataByConfig(config);
        }
        else
        {
            reloadDataByData(parameters, config);
        }
    }

    private void reloadDataByConfig(EventTaskConfig config)
    {
        this.config = config;
        this.complete = false;
        this.time = 0;
        expiredTime = 0;
    }

    private void reloadDataByData(Dictionary<string, object> parameters, EventTaskConfig config)
    {
        this.config = config;
        this.complete = DictionaryConvert.boolValue(parameters, "complete", false);
        this.time = DictionaryConvert.floatValue(parameters, "time", 0);
        // Missing keys fall back to the same defaults as a fresh task.
        this.expiredTime = DictionaryConvert.doubleValue(parameters, "expiredTime", 0);
    }

    public void upgradeTime(float dt)
    {
        // Once complete, time no longer grows.
        if (complete)
        {
            return;
        }
        time += dt;
        // Example: a target of 10 with dt 4 per call gives 4, 8, then 12, completing on the third
        // call; the overshoot stays in time.
        if (time >= config.Target.Time)
        {
            complete = true;
        }
    }

    public Dictionary<String, System.Object> toCacheData()
    {
        // config is not saved, so reloadData must be given it again on load.
        cacheData["time"] = time;
        cacheData["complete"] = complete;
        cacheData["expiredTime"] = expiredTime;
        return cacheData;
    }
}

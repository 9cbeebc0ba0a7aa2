/*
 * Forwards timer registration and removal to FairyGUI's Timers.inst. Each call, including Remove,
 * does nothing when CommonConfig.DataHandlerCanUseTimer is false.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;


public sealed class TimerManager : SingletonData<TimerManager>
{
    protected override void OnInit()
    {
    }

    public void Add(float interval, int repeat, TimerCallback callback)
    {
        if (!CommonConfig.DataHandlerCanUseTimer)
        {
            return;
        }

        // The callback parameter passed to Timers is always null.
        Timers.inst.Add(interval, repeat, callback, null);
    }

    public void AddUpdate(TimerCallback callback)
    {
        if (!CommonConfig.DataHandlerCanUseTimer)
        {
            return;
        }

        Timers.inst.AddUpdate(callback);
    }

    public void Remove(TimerCallback callback)
    {
        if (!CommonConfig.DataHandlerCanUseTimer)
        {
            return;
        }

        Timers.inst.Remove(callback);
    }
}

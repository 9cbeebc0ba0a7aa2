/*
 * Per-event rebirth counter built on UnitSimpleData with an EventRebirthConfig. Each updateCount
 * raises humanOutput by the level reached divided by the current target level and then bumps
 * count, which raises the next target. count and humanOutput are saved through toCacheData and
 * read back in reloadDataByData.
 */
using System;
using System.Collections.Generic;
using XLua;
using UnityEngine;
using FairyGUI;

public class EventRebirthData : UnitSimpleData<EventRebirthConfig>
{
	public Int32 count { get; private set; }
	public float humanOutput { get; private set; }

	public Int32 targetLevel
	{
		get 
		{
			// Example: Base 100, Extra 50 and count 2 give a target level of 200.
			return config.TargetLevel.Base + config.TargetLevel.Extra * count;
		}
	}

	protected override void reloadDataByConfig()
	{
		base.reloadDataByConfig();
		count = 0;
		humanOutput = 1;
	}

	protected override void reloadDataByData(Dictionary<String, System.Object> parameters)
	{
		base.reloadDataByData(parameters);
		count = DictionaryConvert.intValue(parameters, "count", 0);
		humanOutput = DictionaryConvert.floatValue(parameters, "humanOutput", 1);
    }

	public void updateCount(Int32 level)
    {
		// The ratio uses the target before count is incremented, so level 150 against target 100
		// adds 1.5. A target of 0 makes this a float division by zero, which yields infinity or
		// NaN rather than an exception.
		humanOutput += level / (float)targetLevel;
		count++;
    }

	public Double getGem(Int32 level)
    {
		// Gem is scaled by level over target in float, then widened to Double; Gem 10, level 150
		// and target 100 give 15.
		return (float)config.Gem * level / targetLevel;
    }

    public override Dictionary<String, System.Object> toCacheData()
	{
		// Written under the same keys that reloadDataByData reads, so count and humanOutput
		// round-trip.
		cacheData["count"] = count;
		cacheData["humanOutput"] = humanOutput;
		return cacheData;
	}
}

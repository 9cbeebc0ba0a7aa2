/*
 * Holds the player's amount of one resource. ReloadData adds server data into a kept dictionary
 * and reads its fields back; ReloadCount changes the amount in both places; the enough checks
 * compare a cost with that amount. Limit, Url and GetObjectData read through Config, which
 * ReloadData resolves from Id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceData : IObjectCount, IReloadData
{
	public const int TotalResourceGold = 0;
	public const int ResourceGold = 1;
	public const int ResourceGem = 2;
	public const int Event1ResourceGold = 3;
	public const int Event2ResourceGold = 4;
	public const int Event3ResourceGold = 5;
	public const int Event4ResourceGold = 6;
	public const int Event5ResourceGold = 7;
	public const int Event6ResourceGold = 8;
	public const int Event7ResourceGold = 9;
	public const int Event8ResourceGold = 10;
	

	public int Id { get; private set; }
	public double Count { get; private set; }
	public int FullTime { get; private set; }
	public ResourceConfig Config { get; private set; }

	private Dictionary<string, object> _data = new Dictionary<string, object>();

	public double count
	{
		get { return ShowCount; }
	}

	public Dictionary<string, object> Data
	{
		get { return _data; }
	}

	public long Limit
	{
		get { return Config.Limit; }
	}

	public int RemainingTime
	{
		get
		{
			// Time left until FullTime by network time, floored at 0: FullTime 1000 at time 940
			// gives 60, and at 1010 gives 0.
			return Mathf.Max(0,
				FullTime - NTPManager.Instance.time);
		}
	}

	public double ShowCount
	{
		get { return Count; }
	}

	public string Url
	{
		get { return Config.FullUrl; }
	}

	public ObjectConfig GetObjectData
	{
		get { return Config.ObjectConfig; }
	}

	public void ReloadData(Dictionary<string, object> data)
	{
		if (data.isEmpty()) return;
		// Data is added into the kept map and the fields are read from that map, so keys missing
		// from data keep their earlier values.
		_data.addEntriesFromDictionary(data);
		Id = _data.intValue("id");
		Count = _data.doubleValue("count");
		FullTime = _data.intValue("fullTime");
		Config = DataHandler<ResourceDataHandler>.Instance.GetCacheConfig(Id);
	}

	public void ReloadCount(double count)
	{
		Count = count;
		// The map is updated too, so Data and later ReloadData calls see the new amount.
		_data["count"] = count;
	}

	public bool CheckEnough(double cost)
	{
		return GetLackCount(cost) <= 0;
	}

	public double GetLackCount(double cost)
	{
		// The shortfall never drops below zero. A cost of 150 with 100 held gives 50; a cost of 80
		// gives 0, which CheckEnough treats as enough.
		return Mathd.Max(0, cost - ShowCount);
	}
}

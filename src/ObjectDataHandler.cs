/*
 * Indexes the protobuf object config and answers questions about object costs. Every object config
 * is mapped by Key after parsing. Lookups work either by key or by the type-plus-fid pair.
 * GetLackCount is the base for every "enough" check. It asks ResourceDataHandler how much is
 * missing, but only for objects of the resource type; objects of any other type always count as 0
 * lacking. CheckEnough turns lack into error codes, with a separate code for gold. The remaining
 * methods build lack lists, merge two object lists, and scale a count.
 */
using System.Collections.Generic;
using UnityEngine;


public sealed class ObjectDataHandler : ConfigHandler<ObjectDataHandler>
{
	public const string ObjectTypeMoney = "money";
	public const string ObjectTypeResource = "resource";
	public const string ObjectTypeFood = "food";
	public const string ObjectTypeSystem = "system";
	public const string ObjectTypeChef = "chef";
	public const string ObjectTypeGourmet = "gourmet";
	public const string ObjectTypeTimeProp = "timeProp";
	public const string ObjectTypeMultipleSpeed = "multipleSpeed";
	public const string ObjectTypeMultipleGold = "multipleGold";
	public const string ObjectTypeEvent = "event";
	public const string ObjectTypeDisaster = "disaster";

    /// <summary>
    /// Object configs keyed by Key, rebuilt on every config load.
    /// </summary>
    private Dictionary<string, ObjectConfig> _objectMap;

    public ObjectConfigRoot ConfigRoot
    {
        get;
        private set;
    }

    protected override void OnInit()
    {
        isProtobuf = true;
        _configRelativeURL = "object.bytes";

        _objectMap = new Dictionary<string, ObjectConfig>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        ConfigRoot = ObjectConfigRoot.Parser.ParseFrom(textAsset.bytes);

        _objectMap.Clear();
        foreach (var objectConfig in ConfigRoot.Config)
        {
            // Dictionary.Add throws ArgumentException if two configs share a Key.
            _objectMap.Add(objectConfig.Key, objectConfig);
        }
    }

    public void CleanCacheData()
    {
        foreach (var config in ConfigRoot.Config)
        {
            config.CleanCache();
        }
    }
    
	public Google.Protobuf.Collections.RepeatedField<ObjectConfig> GetObjectConfigs()
    {
		return ConfigRoot.Config;
    }

    public void CleanDataByKey(string key)
    {
        // The key must resolve to a config, because CleanCache is called directly on the lookup
        // result.
        GetObjectConfig(key).CleanCache();
    }

    public void CleanDataByType(string type)
    {
        foreach (var config in ConfigRoot.Config)
        {
            if (config.Type == type)
            {
                config.CleanCache();
            }
        }
    }

    /// <summary>
    /// This expects a config that matches both type and fid, because Key is read from the result
    /// without a check.
    /// </summary>
    public string GetObjectKey(string type, int fid)
    {
        var config = GetObjectConfig(type, fid);
        return config.Key;
    }

    /// <summary>
    /// Returns the config for key, or logs an error and returns null when the key is not mapped.
    /// </summary>
    public ObjectConfig GetObjectConfig(string key)
    {

        if (string.IsNullOrEmpty(key))
        {
            Debug.LogError("GetObjectConfig is null ");
        }

        ObjectConfig config;
        if (_objectMap.TryGetValue(key, out config))
        {
            return config;
        }

        Debug.LogError("Can't GetObjectConfig key " + key);
        return null;
    }

    /// <summary>
    /// A linear scan that returns the first config matching both type and fid, or null.
    /// </summary>
    public ObjectConfig GetObjectConfig(string type, int fid)
    {
        foreach (var config in ConfigRoot.Config)
        {
            if (config.Type == type && config.Fid == fid)
            {
                return config;
            }
        }

        return null;
    }

	/// <summary>
	/// A null item counts as enough. Lacking gold is reported as gold, and any other lacking
	/// object as OBJECT_NOT_ENOUGH.
	/// </summary>
	public ServerErrorCode CheckEnough(ObjectKeyCount item)
    {
		if (null == item)
        {
			return ServerErrorCode.NO_ERROR;
        }

		var ret = ServerErrorCode.NO_ERROR;
		var config = GetObjectConfig(item.Key);
		// Only resource-type objects can report lack here, so the outcome depends on config.Type
		// through GetLackCount.
		if(GetLackCount(item) > 0)
		{
			if(config.Type == ObjectTypeResource && config.Fid == ResourceData.ResourceGold)
			{
				ret = ServerErrorCode.GOLD_NOT_ENOUGH;
			}
			
			// 进入这里 说明那个是失败的object
			if (ServerErrorCode.NO_ERROR == ret)
			{
				ret = ServerErrorCode.OBJECT_NOT_ENOUGH;
			}
		}
        
       return ret;
    }

    // 返回缺少的数量
	public double GetLackCount(ObjectKeyCount item)
	{
		var config = GetObjectConfig(item.Key);
	    var type = config.Type;
	    var fid = config.Fid;
		var lackCount = 0.0;

        if (type == ObjectTypeResource)
	    {
			lackCount = DataHandler<ResourceDataHandler>.Instance.GetLackCount(fid, item.Count);
	    }
		
		return lackCount;
	}
	
    // 检查是否有足够的材料
	public ServerErrorCode CheckEnough(int costId)
    {
		var cost = ConfigHandler<CostDataHandler>.Instance.GetCostList(costId);
		return CheckEnough(cost);
    }
	
	// 检查是否有足够的材料
	public ServerErrorCode CheckEnough(List<ObjectKeyCount> objects)
    {
        if (null == objects)
        {
            return ServerErrorCode.NO_ERROR;
        }

		var result = true;
		var code = ServerErrorCode.NO_ERROR;
        foreach (var item in objects)
        {
            if (item.Key == null)
            {
                continue;
            }

            if (GetLackCount(item) > 0)
            {
				result = false;
                var config = GetObjectConfig(item.Key);
                if (config.Type == ObjectTypeResource && config.Fid == ResourceData.ResourceGold)
                {
                    code = ServerErrorCode.GOLD_NOT_ENOUGH;
                }
				break;
            }
        }
		
		// A lacking item that was not gold leaves code at NO_ERROR, so it becomes
		// OBJECT_NOT_ENOUGH here.
		if( !result && code == ServerErrorCode.NO_ERROR)
		{
			code = ServerErrorCode.OBJECT_NOT_ENOUGH;
		}

		return code;
    }
	
	// 返回缺少的数量
	public double GetFirstLackCount(int costId)
	{
		var firstCost = ConfigHandler<CostDataHandler>.Instance.GetFirstCost(costId);
		var firstLackCount = GetLackCount(firstCost);
		return firstLackCount;
	}

   public List<ObjectKeyCount> GetLackCountList(int costId, bool ignoreZeroCount = false)
    {
        var costResult = GetLackCountList(ConfigHandler<CostDataHandler>.Instance.GetCostList(costId), ignoreZeroCount);

        if (null == costResult)
        {
            Debug.LogError("Cannot find lack count from this cost ID : " + costId);
        }

        return costResult;
    }

	/// <summary>
	/// 返回缺少数量列表
	/// </summary>
	public List<ObjectKeyCount> GetLackCountList(List<ObjectKeyCount> objects, bool ignoreZeroCount = false)
	{
		var lackList = new List<ObjectKeyCount>();

		foreach (var item in objects)
		{
            if (item.Key == null)
            {
                continue;
            }

			var lackCount = GetLackCount(item);

			if ((!ignoreZeroCount || lackCount != 0))
			{
				lackList.Add(new ObjectKeyCount(item.Key, lackCount));
			}
		}
		
		return lackList;
	}

	/// <summary>
	/// 合并两个物品列表
	/// </summary>
	public List<ObjectKeyCount> MergeObjectList(List<ObjectKeyCount> objects1 , List<ObjectKeyCount> objects2)
	{
		if(objects1 == null)
		{
			return objects2;
		}
		else if(objects2 == null)
		{
			return objects1;
		}
			
		var result = new List<ObjectKeyCount>();
		foreach (var item2 in objects2)
		{
			var key = item2.Key;
			var totalCount  = item2.Count;
			// A duplicate key inside objects2 produces its own entry, and each such entry adds the
			// full objects1 total for that key.
			foreach (var item1 in objects1)
			{
				if(key.Equals(item1.Key))
				{
					totalCount += item1.Count;
				}
			}
			var mergeObjectKeyCount = new ObjectKeyCount(key,totalCount);
			result.Add(mergeObjectKeyCount);
		}
			
		// 把objects1多出来的部分处理一下
		foreach (var item1 in objects1)
		{
			var key = item1.Key;
			var totalCount  = item1.Count;
			var existSame = false;
			foreach (var item2 in objects2)
			{
				if(key.Equals(item2.Key))
				{
					existSame = true;
					break;
				}
			}
			if(!existSame)
			{
				var mergeObjectKeyCount = new ObjectKeyCount(key,totalCount);
				result.Add(mergeObjectKeyCount);
			}
		}
			
		return result;
	}
	
	/// <summary>
	/// Builds a new ObjectKeyCount with Count times multiply and does not modify the input.
	/// Example: count 3 with multiply 4 gives 12.
	/// </summary>
	public ObjectKeyCount MultiplyObjectConfig(ObjectKeyCount objectKeyCount, long multiply)
    {
        ObjectKeyCount currentKeyCount = new ObjectKeyCount(objectKeyCount.Key, objectKeyCount.Count * multiply);
        return currentKeyCount;
    }
}

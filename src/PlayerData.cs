/*
 * Base holder for loaded player data that merges incoming dictionaries into _data and derives the
 * player level from them.
 */
using System.Collections.Generic;
/// <summary>
/// 用于缓存玩家数据
/// 对应所有不同表结构的模块
/// </summary>
public class PlayerData : IReloadData
{
	protected Dictionary<string, object> _data = new Dictionary<string, object>();

	/// <summary>
	/// 获取玩家Level
	/// </summary>
	/// <value>The user level.</value>
	public int userLevel {
		get;
		protected set;
	}

	public Dictionary<string, object> Data {
		get
		{
			return _data;
		}
	}

	public virtual void ReloadData (Dictionary<string, object> data)
	{
		if (DictionaryConvert.isEmpty (data)) {
			return;
		}
		DictionaryConvert.addEntriesFromDictionary (_data, data);
		// Prefers "userLevel", then "level", then 0; for example, data holding only "level": 7
		// gives 7.
		userLevel = DictionaryConvert.intValue (_data, "userLevel", DictionaryConvert.intValue (_data, "level", 0));
	}

	public virtual void initCacheData(){
		_data.Clear();
	}
}

/*
 * Tracks the player's level and experience, merging server data into _data and using
 * GameUserConfig to decide when a level-up is due.
 */
using System.Collections.Generic;
///
/// 用于缓存获取玩家数据
///
public class GameUserData : PlayerData, IReloadData
{
	public GameUserConfig Config;

	public double exp
	{
		get;
		private set;
	}

	/// <summary>
	/// 是否到了等级升级的点
	/// </summary>
	/// <value><c>true</c> if need upgrade level; otherwise, <c>false</c>.</value>
	public bool needUpgradeLevel
	{
		// Example: levelExp 100, exp 120, level 5 and max 10 give true; at level 10 the result
		// stays false whatever the exp.
		get{ return exp >= getLevelExp(userLevel) && userLevel < MaxUserLevel; }
	}

	public int MaxUserLevel
	{
		get { return Config.maxUserLevel; }
	}

	public Dictionary<string, object> cacheData = new Dictionary<string, object>();

	#region implemented abstract members of PlayerData

	public override void initCacheData ()
	{
		base.initCacheData ();
		cacheData.Clear ();
	}

	public override void ReloadData (Dictionary<string, object> data)
	{
		if (DictionaryConvert.isEmpty (data)) {
			return;
		}
		DictionaryConvert.addEntriesFromDictionary (_data, data);
		this.userLevel = DictionaryConvert.intValue (_data, "level", 0);
		exp = DictionaryConvert.doubleValue (_data, "exp", 0d);
	}

	#endregion

	public void ReloadConfig (Dictionary<string, object> config)
	{
		if (Config == null) {
			Config = new GameUserConfig ();
		}
		Config.ReloadConfig (config);
	}

	/// <summary>
	/// Every level uses the same threshold, Config.levelExp, whatever argument is passed.
	/// </summary>
	public double getLevelExp (int level){
		return Config.levelExp;
	}

	public void addExp (double exp){
		this.exp += exp;
		this._data ["exp"] = this.exp;
	}

	/// <summary>
	/// The passed exp becomes the new total, for example 20 left over after reaching 120 of 100.
	/// </summary>
	public void addLevel (double exp = 0)
	{
		this.userLevel += 1;
		this.exp = exp;
		this._data ["level"] = this.userLevel;
	}

	public void testSetMaxLevel (){
		this.userLevel = Config.maxUserLevel;
		this.exp = 0;
		this._data ["level"] = this.userLevel;
	}

	/// <summary>
	/// Returns the same cacheData instance on every call, refreshed with exp and level;
	/// initCacheData empties it.
	/// </summary>
	public Dictionary<string,object> toDictionary ()
	{
		cacheData ["exp"] = exp;
		cacheData ["level"] = userLevel;
		return cacheData;
	}
}

/*
 * Keeps two kinds of ad-free upgrade records for the player, built from the "config" section of
 * adFreeUpgrade.json and the saved user data. On load, saved "otherList" entries are rebuilt and
 * take their required count from the config "list". When nothing is saved, one record is made per
 * config entry instead. "moreOtherList" is built the same way against the config "moreOther"
 * block. After each rebuild the in-memory records are written back into _userData, so records
 * created from config become part of the saved data.
 */
using UnityEngine;
using System.Collections.Generic;
public class AdFreeUpgradeDataHandler : DataHandler<AdFreeUpgradeDataHandler> {
	/// <summary>
	/// The human and disaster id groups overlap in value (2 and 3 appear in both), so an id only
	/// identifies an upgrade together with its group.
	/// </summary>
	public const int HumanId = 0;
	public const int HumanSpeedId = 1;
	public const int HumanOutputId = 2;
    public const int HumanExtraCountId = 3;

	public const int DisasterSkillId = 2;
	public const int DisasterSpeedId = 3;
	public const int DisasterOutputId = 4;

	private List<AdFreeUpgradeData> _list = new List<AdFreeUpgradeData>();
	public List<AdFreeUpgradeData> list {
		get {
			return _list;
		}
	}

	public Dictionary<int,AdFreeUpgradeOtherData> _moreOtherList = new Dictionary<int, AdFreeUpgradeOtherData> ();
	public Dictionary<int,AdFreeUpgradeOtherData> moreOtherList {
		get {
			return _moreOtherList;
		}
	}

	protected override void OnInit ()
	{
		_configRelativeURL = "adFreeUpgrade.json";
		_tableName = "adFreeUpgrade";
		hasTableExtraPrefix = true;
        needClearDataByRebirth = true;
	}

	protected override void OnLoadConfig (TextAsset textAsset)
	{
		base.OnLoadConfig (textAsset);
	}

	protected override void OnLoadUserData ()
	{
		base.OnLoadUserData ();
		_list.Clear ();
		_moreOtherList.Clear ();
		// config.list maps each upgrade id, held as a string key, to an entry whose "count" is the
		// number of upgrades needed.
		var config = DictionaryConvert.dictionaryValue (_config, "config", null);
		var list = DictionaryConvert.dictionaryValue (config, "list", null);

		var otherList = DictionaryConvert.listValue (_userData, "otherList", null);
		if (otherList != null) {
			foreach (var userD in otherList) {
				var userDict = ObjectConvert.toDictionary (userD, null);
				string id = DictionaryConvert.stringValue (userDict, "id", null);
				// An id missing from the config list keeps needUpgradeCount at 0 rather than
				// failing, so saved entries still load when their config entry is gone.
				int needUpgradeCount = 0;
				var cost = DictionaryConvert.dictionaryValue (list, id, null);
				if (cost != null) {
					needUpgradeCount = DictionaryConvert.intValue (cost, "count", 0);
				}
				AdFreeUpgradeData d = new AdFreeUpgradeData ();
				d.reloadDataByData (userDict);
				d.needUpgradeCount = needUpgradeCount;
				_list.Add (d);
			}
		} else {
			// Nothing is saved yet, so one record is created per "list" key; a key that does not
			// convert to a number becomes id 0.
			foreach (var kvp in list) {
				int id = ObjectConvert.toInt (kvp.Key, 0);
				int needUpgradeCount = DictionaryConvert.intValue (ObjectConvert.toDictionary (kvp.Value, null), "count", 0);
				AdFreeUpgradeData d = new AdFreeUpgradeData ();
				d.reloadDataByConfig (id);
				d.needUpgradeCount = needUpgradeCount;
				_list.Add (d);
			}
		}

		// Replaces the saved list with fresh dictionaries, so counts taken from config and records
		// created from config are stored with the user data.
		List<object> tempList = new List<object> ();
		foreach (AdFreeUpgradeData tempObjD in _list) {
			tempList.Add (tempObjD.toDictionary ());
		}
		_userData ["otherList"] = tempList;

		var moreOther = DictionaryConvert.dictionaryValue (config, "moreOther", null);
		var moreOtherList = DictionaryConvert.listValue (moreOther, "list", null);
		var userMoreOtherList = DictionaryConvert.dictionaryValue (_userData, "moreOtherList", null);
		// With no saved offers, one record is made per id in moreOther.list; otherwise the saved
		// dictionary keys decide which offers exist and the config list is not read.
		if (userMoreOtherList == null) {
			foreach (var id in moreOtherList) {
				int idValue = ObjectConvert.toInt (id, 0);
				AdFreeUpgradeOtherData d = new AdFreeUpgradeOtherData ();
				d.reloadDataByConfig (idValue, moreOther);
				_moreOtherList [idValue] = d;
			}
		} else {
			foreach (var kvp in userMoreOtherList) {
				AdFreeUpgradeOtherData d = new AdFreeUpgradeOtherData ();
				d.reloadDataByData (ObjectConvert.toDictionary (kvp.Value, null), moreOther);
				// An offer that ran out saved id 0 (setOverStatus); the key it is saved under is its id.
				d.id = ObjectConvert.toInt (kvp.Key, 0);
				_moreOtherList [d.id] = d;
			}
		}

		Dictionary<int,object> tempMoreList = new Dictionary<int, object> ();
		foreach (var kvp in _moreOtherList) {
			tempMoreList [kvp.Key] = kvp.Value.toDictionary ();
		}
		_userData ["moreOtherList"] = tempMoreList;
	}

	public override void SaveCacheData ()
	{ 
		// The dictionaries returned by toDictionary are discarded here; only what the calls do to
		// the records themselves matters before the base save runs.
		foreach (AdFreeUpgradeData d in _list) {
			d.toDictionary ();
		}
		foreach (var kvp in _moreOtherList) {
			kvp.Value.toDictionary ();
		}
		base.SaveCacheData ();
	}

	public override void CleanCacheData ()
	{
		_list.Clear ();
		_moreOtherList.Clear ();
	}
}

/*
 * Loads the tap-house ad config from the "adTapHouse" block of adTapHouse.json and the player's
 * matching state from the same key in user data. It then stores the state's cache dictionary back
 * under that key so that saves include it.
 */
using UnityEngine;

public sealed class AdTapHouseDataHandler : DataHandler<AdTapHouseDataHandler> {
	public AdTapHouseData tapHouseData;
	public AdTapHouseConfig tapHouseConfig;

    protected override void OnInit ()
	{
		_configRelativeURL = "adTapHouse.json";
		_tableName = "adTapHouse";
		hasTableExtraPrefix = true;
		hasConfigExtraPrefix = false;
        needClearDataByRebirth = true;
    }

	protected override void OnLoadConfig (TextAsset textAsset)
	{
		base.OnLoadConfig (textAsset);
		tapHouseConfig = new AdTapHouseConfig (DictionaryConvert.dictionaryValue (_config, "adTapHouse", null));
	}

	protected override void OnLoadUserData ()
	{
		base.OnLoadUserData ();
		tapHouseData = new AdTapHouseData ();
		tapHouseData.reloadData (DictionaryConvert.dictionaryValue (_userData, "adTapHouse", null), tapHouseConfig);
		_userData ["adTapHouse"] = tapHouseData.toCacheData ();
	}

	public override void SaveCacheData ()
	{
		// The returned dictionary is not stored again; only the call's effect on tapHouseData
		// matters before the base save.
		tapHouseData.toCacheData ();
		base.SaveCacheData ();
	}
}

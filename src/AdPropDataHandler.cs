/*
 * Holds timed ad rewards: a gold multiplier, a speed-up multiplier and two expiry-only effects,
 * each expiry stored as a double. OnLoadConfig parses the "config" section into an
 * AdPropConfigGather. OnLoadUserData reads the six values from saved data, and SaveCacheData
 * writes the same six keys back before the base save.
 */
using UnityEngine;
public class AdPropDataHandler : DataHandler<AdPropDataHandler> {
	private AdPropConfigGather _adPropConfigGather;
	public AdPropConfigGather adPropConfig {
		get {
			return _adPropConfigGather;
		}
	}
	public double goldMultipleExpiredTime;
	public float goldMultiple;
	public double speedupMultipleExpiredTime;
	public float speedupMultiple;
	public double humanExplosionExpiredTime;
	public double spaceSkillExpiredTime;

	protected override void OnInit ()
	{
		_configRelativeURL = "adProp.json";
		_tableName = "adProp";
		hasTableExtraPrefix = true;
        needClearDataByRebirth = true;
	}

	protected override void OnLoadConfig (TextAsset textAsset)
	{
		base.OnLoadConfig (textAsset);
		_adPropConfigGather = new AdPropConfigGather ();
		_adPropConfigGather.reloadConfig (DictionaryConvert.dictionaryValue (_config, "config", null));
	}

	protected override void OnLoadUserData ()
	{
		base.OnLoadUserData ();
		goldMultipleExpiredTime = DictionaryConvert.doubleValue (_userData, "goldMultipleExpiredTime", 0d);
		float goldMultipleValue = DictionaryConvert.floatValue (_userData, "goldMultiple", 0f);
		// A missing or zero multiplier loads as 1 so it stays neutral when applied; for example, a
		// saved 0 gives 1 while a saved 2 stays 2.
		goldMultiple = FloatConvert.isAbsZero (goldMultipleValue) ? 1 : goldMultipleValue;
		speedupMultipleExpiredTime = DictionaryConvert.doubleValue (_userData, "speedupMultipleExpiredTime", 0d);
		float speedupMultipleValue = DictionaryConvert.floatValue (_userData, "speedupMultiple", 0f);
		speedupMultiple = FloatConvert.isAbsZero (speedupMultipleValue) ? 1 : speedupMultipleValue;
		humanExplosionExpiredTime = DictionaryConvert.doubleValue (_userData, "humanExplosionExpiredTime", 0d);
		spaceSkillExpiredTime = DictionaryConvert.doubleValue (_userData, "spaceSkillExpiredTime", 0d);
	}

	public override void CleanCacheData ()
	{
		// Resets to the same values that loading empty user data produces: all expiry times 0 and
		// both multipliers 1.
		goldMultipleExpiredTime = 0;
		goldMultiple = 1;
		speedupMultipleExpiredTime = 0;
		speedupMultiple = 1;
		humanExplosionExpiredTime = 0;
		spaceSkillExpiredTime = 0;
	}

	public override void SaveCacheData ()
	{
		_userData ["goldMultipleExpiredTime"] = goldMultipleExpiredTime;
		_userData ["goldMultiple"] = goldMultiple;
		_userData ["speedupMultipleExpiredTime"] = speedupMultipleExpiredTime;
		_userData ["speedupMultiple"] = speedupMultiple;
		_userData ["humanExplosionExpiredTime"] = humanExplosionExpiredTime;
		_userData ["spaceSkillExpiredTime"] = spaceSkillExpiredTime;
		base.SaveCacheData ();
	}
}

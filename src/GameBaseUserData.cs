/*
 * Caches a player's basic profile from a server dictionary: id, name, environment, country, linked
 * platform account and restaurant name. toDictionary turns the profile back into a dictionary.
 */
using System.Collections.Generic;
///
/// 用于缓存获取玩家数据
///
public class GameBaseUserData : PlayerBaseData, IReloadData
{
	public string env {
		get;
		private set;
	}

	/// <summary>
	/// facebook关联账号时用到.
	/// </summary>
	public string platformId {
		get;
		private set;
	}

	/// <summary>
	/// facebook关联账号时用到.
	/// </summary>
	public string platformIdKey {
		get;
		private set;
	}

	public string platformAvatarPath {
		get;
		private set;
	}

	public string country {
		get;
		private set;
	}

	public string restaurantName {
		get;
		private set;
	}

	public bool LoginedBindPlatform {
		get{
			// Only null counts as unbound here, whereas platformAvatarPath below also treats empty
			// strings as missing.
			if (platformId == null || platformIdKey == null) {
				return false;
			}
			return true;
		}
	}

	#region implemented abstract members of PlayerData

	/// <summary>
	/// Overrides the base load without calling it, so avatar and lastLoginTime are not read, and
	/// the name comes from the "name" key instead of "userName". Empty input returns early and
	/// keeps the previous values.
	/// </summary>
	public override void ReloadData (Dictionary<string, object> data)
	{
		if (DictionaryConvert.isEmpty (data)) {
			return;
		}
		DictionaryConvert.addEntriesFromDictionary (_data, data);
		userId = DictionaryConvert.stringValue (_data, "userId", null);
		userName = DictionaryConvert.stringValue (_data, "name", null);
		env = DictionaryConvert.stringValue (_data, "env", ClientEnv.Pord.ToString());
		country = DictionaryConvert.stringValue (_data, "country", null);
		platformId = DictionaryConvert.stringValue (_data, "platformId", null);
		platformIdKey = DictionaryConvert.stringValue (_data, "platformIdKey", null);
		restaurantName = DictionaryConvert.stringValue (_data, "restaurantName", null);
		// A missing or empty restaurant name falls back to the localized text for the "my
		// restaurant" key.
		if (restaurantName == string.Empty || restaurantName == null) {
			restaurantName = Common.LocalizedStringForKey("my restaurant", true);
		}
		platformAvatarPath = null;
		if (!string.IsNullOrEmpty (platformIdKey) && !string.IsNullOrEmpty (platformId)) {
			platformAvatarPath = Global.Instance.GetPlatformAvatarPath (platformIdKey, platformId);
		}
	}

	#endregion

	public Dictionary<string,object> toDictionary ()
	{
		Dictionary<string, object> result = new Dictionary<string, object> ();
		result.Add ("userId", userId);
		// Reads the userName getter, which for the player's own record returns the value from
		// UserBaseDataHandler rather than the loaded name.
		result.Add ("name", userName);
		result.Add ("env", env);
		result.Add ("country", country);
		result.Add ("platformId", platformId);
		result.Add ("platformIdKey", platformIdKey);
		result.Add ("restaurantName", restaurantName);
		return result;
	}
}

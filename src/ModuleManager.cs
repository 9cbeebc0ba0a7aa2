/*
 * Reads module.json to build two registries of singleton handlers keyed by module name: config
 * handlers for entries with a configPath and data handlers for entries with a tableName. The
 * public methods pass reloads, prefix clearing, database drops and language changes on to each
 * registered handler. ReloadGameData reloads user defaults before the module data and only
 * afterwards records the running app version. The second part derives a device identifier on
 * Android from the telephony id, the Android id or the wlan0 MAC address, and otherwise falls back
 * to a GUID kept in PlayerPrefs.
 */
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Collections.Generic;

public sealed class ModuleManager : ConfigHandler<ModuleManager>
{
	private Dictionary<string, IConfigHandler> _moduleConfigs;
	public Dictionary<string, IConfigHandler> moduleConfigs {
		get {
			return _moduleConfigs;
		}
	}
	private Dictionary<string, IDataHandler> _moduleDatas;
	public Dictionary<string, IDataHandler> moduleDatas {
		get {
			return _moduleDatas;
		}
	}

	protected override void OnInit ()
	{
		_configRelativeURL = "module.json";
		_moduleConfigs = new Dictionary<string, IConfigHandler> ();
		_moduleDatas = new Dictionary<string, IDataHandler> ();
	}

	protected override void OnLoadConfig (UnityEngine.TextAsset textAsset)
	{
		base.OnLoadConfig (textAsset);
		_moduleConfigs.Clear ();
		_moduleDatas.Clear ();
		List<object> array = DictionaryConvert.listValue (_config, "config", null);
		for (int i = 0; i < array.Count; ++i) {
			var tableInfo = ObjectConvert.toDictionary (array [i], null);
			string @class = DictionaryConvert.stringValue (tableInfo, "class", null);
			string module = DictionaryConvert.stringValue (tableInfo, "module", null);
			string configPath = DictionaryConvert.stringValue (tableInfo, "configPath", null);
			// The class name is resolved by reflection and its static Instance property supplies
			// the handler, so one class can land in both registries.
			System.Type t = System.Type.GetType (@class);
			if (!string.IsNullOrEmpty (configPath)) {
				IConfigHandler configHandler;
				// The first entry for a module wins; later entries with the same module name are
				// skipped.
				if (!_moduleConfigs.TryGetValue (module, out configHandler)) {
					configHandler = ObjectConvert.getStaticProperty<IConfigHandler> (t, "Instance");
					_moduleConfigs.Add (module, configHandler);
				}
			}
			string tableName = DictionaryConvert.stringValue (tableInfo, "tableName", null);
			IDataHandler dataHandler;
			if (!string.IsNullOrEmpty (tableName) && !_moduleDatas.TryGetValue (module, out dataHandler)) {
				dataHandler = ObjectConvert.getStaticProperty<IDataHandler> (t, "Instance");
				_moduleDatas.Add (module, dataHandler);
			}
		}
	}

    /// <summary>
    /// Reload userData、config、default data
    /// </summary>
	public void ReloadGameData(){
		// User defaults are reloaded before the module handlers.
		DataHandler<UserDefaultsDataHandler>.Instance.ReloadUserData();
		foreach(var kvp in _moduleDatas){
			kvp.Value.ReloadUserData();
		}
		// Read only after every module has reloaded, so the previous version is still stored
		// during the reload; it is rewritten only when it is missing or differs.
		string currentVersion = Common.StringFromUserDefaults("AppVersion");
		string newVersion = UnityEngine.Application.version;
		if (string.IsNullOrEmpty (currentVersion) || !currentVersion.Equals (newVersion)) {
			Common.SetStringToUserDefaults (newVersion, "AppVersion");
		}
	}

	public void ClearGameDataByPrefix(){
		foreach(var kvp in _moduleDatas){
			kvp.Value.ClearGameDataByPrefix();
		}
	}

	public void ReloadGameConfigByPrefix(){
		foreach(var kvp in _moduleDatas){
			kvp.Value.ReloadConfigByPrefix();
		}
	}

	public void ReloadGameDataByPrefix(){
		foreach(var kvp in _moduleDatas){
			kvp.Value.ReloadUserDataByPrefix();
		}
	}

	public void DropDB(){
		if (!ObjectConvert.isNull (_moduleDatas)) {
			foreach (var kvp in _moduleDatas) {
				if (!ObjectConvert.isNull (kvp.Value)) {
					kvp.Value.DropDB ();
				}
			}
		}
	}
	
	/// <summary>
	/// Data handlers go first, then config handlers, then the date formatter; a class listed with
	/// both configPath and tableName is called once from each loop.
	/// </summary>
	public override void ChangeLanguage ()
	{
		foreach (var kvp in _moduleDatas) {
			if (!ObjectConvert.isNull (kvp.Value)) {
				kvp.Value.ChangeLanguage ();
			}
		}
		foreach (var kvp in _moduleConfigs) {
			if (!ObjectConvert.isNull (kvp.Value)) {
				kvp.Value.ChangeLanguage ();
			}
		}
		DateTimeFormatter.ChangeLanguage ();
	}

    #region Global Unique Identifier
    public const string DefaultMacString = "00000000000000000000000000000000";

    /// <summary>
    /// Returns the lowercase hex MD5 of the input's Encoding.Default bytes, 32 characters long; an
    /// empty input returns an empty string instead of a hash.
    /// </summary>
    private static string GetMd5Hash(string input)
    {
        if (input == "")
        {
            return "";
        }
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] data = md5.ComputeHash(Encoding.Default.GetBytes(input));
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            builder.Append(data[i].ToString("x2"));
        }
        return builder.ToString();
    }

    /// <summary>
    /// Sources are tried in order: getDeviceId; if that call throws, the Android secure id; if the
    /// result is still empty, the first line of the wlan0 address file with its colons removed. If
    /// nothing is read or anything throws, the PlayerPrefs GUID is returned; otherwise the MD5 of
    /// the identifier is returned.
    /// </summary>
    public static string GenerateGlobalUniqueIdentifier()
    {
        try
        {
            string identifier = "";
            UnityEngine.AndroidJavaClass UnityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
            UnityEngine.AndroidJavaObject currentActivity = UnityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");

            UnityEngine.AndroidJavaClass ContextClass = new UnityEngine.AndroidJavaClass("android.content.Context");
            string Context = ContextClass.GetStatic<string>("TELEPHONY_SERVICE");
            UnityEngine.AndroidJavaObject telephony_service = currentActivity.Call<UnityEngine.AndroidJavaObject>("getSystemService", Context);
            // Set when getDeviceId throws, which switches to the ANDROID_ID lookup; a null or
            // empty result without an exception skips that lookup and goes straight to the MAC
            // step.
            bool got_imei = false;
            try
            {
                identifier = telephony_service.Call<string>("getDeviceId");
            }
            catch
            {
                got_imei = true;
            }
            if (identifier == null)
            {
                identifier = "";
            }

            if (got_imei)
            {
                UnityEngine.AndroidJavaClass Secure = new UnityEngine.AndroidJavaClass("android.provider.Settings$Secure");
                string ANDROID_ID = Secure.GetStatic<string>("ANDROID_ID");
                UnityEngine.AndroidJavaObject ContentResolver = currentActivity.Call<UnityEngine.AndroidJavaObject>("getContentResolver");
                identifier = Secure.CallStatic<string>("getString", ContentResolver, ANDROID_ID);
                if (identifier == null)
                {
                    identifier = "";
                }
            }

            if (identifier == "")
            {
                string mac = DefaultMacString;
                try
                {
                    StreamReader streamReader = new StreamReader("/sys/class/net/wlan0/address");
                    mac = streamReader.ReadLine();
                    streamReader.Close();
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogWarning(e);
                }
                identifier = mac.Replace(":", "");
            } 
            // The default only reaches this point when the file read failed, since mac kept its
            // initial value and Replace leaves it unchanged.
            if (identifier == DefaultMacString)
            {
                return GetDeviceUniqueIdentifier();
            }
            return GetMd5Hash(identifier);
        }

        catch (System.Exception e)
        {
            UnityEngine.Debug.LogWarning(e);
            return GetDeviceUniqueIdentifier();
        }

    }
	public const string DeviceUuidString = "DeviceUuidString";
	/// <summary>
	/// 获取设备唯一码
	/// </summary>
	public static string GetDeviceUniqueIdentifier()
	{
		if (UnityEngine.PlayerPrefs.HasKey(DeviceUuidString))
			return UnityEngine.PlayerPrefs.GetString(DeviceUuidString);
		var uuid = System.Guid.NewGuid().ToString();
		UnityEngine.PlayerPrefs.SetString(DeviceUuidString, uuid);
		UnityEngine.PlayerPrefs.Save();
		return uuid;
	}
    #endregion
}

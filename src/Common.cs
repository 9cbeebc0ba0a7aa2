/*
 * Static helpers used across the game: values persisted through the user-defaults data handler,
 * app language choice, device model checks, FairyGUI sorting layers, version comparison, weighted
 * random picks, the clipboard and the haptics switch. The typed getters and setters all share one
 * key-value store. The language, switch and haptics helpers add defaults on top of it, writing the
 * default back on the first read.
 */
using System;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// 常量
/// </summary>
public sealed class Common
{ 
    /// <summary>
    /// Storage keys for the language chosen in the app and for the system language recorded at the
    /// last check.
    /// </summary>
    public const string AppLanguage = "AppLanguage";
    public const string SysLanguage = "SysLanguage";

    /// <summary>
    /// Ids of the local notifications the game schedules.
    /// </summary>
    public enum LocalNotificationType
    {
        Login,
    }

    public const string HighlightLayer = "21";
    public const string AllHighlightLayer = "30";


    public const string LanguageZH = "zh_CN";
    public const string LanguageEN = "en";
    public const string LanguageDE = "de";
    public const string LanguageES = "es";
    public const string LanguagePT = "pt";
    public const string LanguageFR = "fr";

    public const string IPhone10Name3 = "iPhone10,3";
    public const string IPhone10Name6 = "iPhone10,6";
    public const string IPhone11Name8 = "iPhone11,8";
    public const string IPhone11Name2 = "iPhone11,2";
    public const string IPhone11Name4 = "iPhone11,4";
    public const string IPhone11Name6 = "iPhone11,6";


    /// <summary>
    /// CheckIsIPhone10 compares these exactly against SystemInfo.deviceModel.
    /// </summary>
    public static List<string> IPhoneDeviceTypeList = new List<string>
    {
        IPhone10Name3,IPhone10Name6,IPhone11Name8,IPhone11Name2,IPhone11Name4,IPhone11Name6
    };

    /// <summary>
    /// The stored app languages that GetCurrentLanguage accepts; any other stored value becomes
    /// English.
    /// </summary>
    public static List<string> LanguageList = new List<string>
    {
        LanguageZH,
        LanguageEN,
        LanguageDE,
        LanguageES,
        LanguagePT,
        LanguageFR,
    };
    /// <summary>
    /// 打印调试
    /// </summary>
    /// <param name="log"></param>
    public static void Log(string log) {
        Debug.Log("*************** game log " + log);
    }
    /// <summary>
    /// 只在开发模式打印的调试Log
    /// </summary>
    /// <param name="log"></param>
    public static void PropertyTestLog(string log)
    {
        if (CommonConfig.IsProduction())
        {
            return;
        }

        // Appends the real time since startup so log lines can be compared for timing.
        Debug.Log(log + Time.realtimeSinceStartup);
    }

    public static void PrintDataToJsonString(object data)
    {
        string jsonString = JsonParse.SerializeObject(data);

        Debug.Log("PrintDataToJsonString string:" + jsonString ?? "");
    }


	/// <summary>
	/// 检查是否带刘海Iphone手机
	/// 通过ios设备指纹型号检查
	/// </summary>
	/// <returns><c>true</c>, if is IPhone10 was checked, <c>false</c> otherwise.</returns>
	public static bool CheckIsIPhone10()
	{
        Debug.Log("SystemInfo.deviceModel " + SystemInfo.deviceModel);
        return IPhoneDeviceTypeList.Contains(SystemInfo.deviceModel);
    }
    /// <summary>
    /// Shrinks the size in proportion once the text is longer than maxLength, then multiplies by
    /// 1.2 and rounds. Example: maxFontSize 30 and maxLength 10 with 15 characters gives 30*10/15 =
    /// 20, then 24. With 10 or fewer characters the result is 36.
    /// </summary>
    public static int FontSizeCompute(string str, float maxFontSize, int maxLength)
    {
        int length = str.Length;
        return (int)Math.Round((length <= maxLength ? maxFontSize : maxFontSize * maxLength / length) * 1.2, 0);
    }

    #region

    /// <summary>
    /// 是否存在字符串
    /// </summary>
    /// <param name="key">Key.</param>
    public static bool ContainsUserDefaults(string key)
    {
        // A key counts as present when its stored value is not null.
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key) != null;
    }

    public static void RemoveObjectFromUserDefaults(string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.DelUserData(key);
    }

    // /*______________________________  _______________________________
    //|                              \/                               |_
    //+---------------------------------------------------------------------------+
    //| String                                                                  _ |
    //+---------------------------------------------------------------------------*/

    public static void SetStringToUserDefaults(string value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value);
    }

    public static string StringFromUserDefaults(string key)
    {
        // The typed getters apply the toString, toBool, toInt and toFloat extensions to whatever
        // is stored, so for a missing key the result is whatever those extensions return for null.
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key).toString();
    }


    // /*______________________________  _______________________________
    //|                              \/                               |_
    //+---------------------------------------------------------------------------+
    //| Bool                                                                  _ |
    //+---------------------------------------------------------------------------*/

    public static void SetBoolToUserDefaults(bool value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value);
    }

    public static bool BoolFromUserDefaults(string key)
    {
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key).toBool();
    }

    // /*______________________________  _______________________________
    //|                              \/                               |_
    //+---------------------------------------------------------------------------+
    //| Integer                                                              _ |
    //+---------------------------------------------------------------------------*/

    public static void SetIntegerToUserDefaults(int value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value);
    }

    public static int IntegerFromUserDefaults(string key)
    {
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key).toInt();
    }

    // /*______________________________  _______________________________
    //|                              \/                               |_
    //+---------------------------------------------------------------------------+
    //| Float                                                              _ |
    //+---------------------------------------------------------------------------*/

    public static void SetFloatToUserDefaults(float value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value);
    }

    public static float FloatFromUserDefaults(string key)
    {
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key).toFloat();
    }

    // /*______________________________  _______________________________
    //|                              \/                               |_
    //+---------------------------------------------------------------------------+
    //| Object                                                               _ |
    //+---------------------------------------------------------------------------*/

    public static void SetObjectToUserDefaults(object value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value);
    }

    public static object ObjectFromUserDefaults(string key)
    {
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key);
    }

    public static void SetCurrentLanguage(string language)
    {
        SetStringToUserDefaults(language, Common.AppLanguage);
    }

    public static void SetSystemLanguage(string language)
    {
        SetStringToUserDefaults(language, Common.SysLanguage);
    }

    /// <summary>
    /// The device language is reduced to zh_CN or en. On the first call it is only recorded. When
    /// it differs from the recorded value, the app language is reset to follow it, so a device
    /// language change overrides an earlier in-app choice. After that, an empty app language takes
    /// the system one, and one not in LanguageList becomes English. Example: stored app language
    /// de, stored system en, device now Chinese: both stored values become zh_CN.
    /// </summary>
    public static string GetCurrentLanguage()
    {
        string currentLanguage = StringFromUserDefaults(Common.AppLanguage);

        string curSystemLanguage = getCurrentSystemLanguage();

        //系统语言改变， 以系统语言为准
        string sysLanguage = StringFromUserDefaults(Common.SysLanguage);
        if (string.IsNullOrEmpty(sysLanguage))
        {
            sysLanguage = curSystemLanguage;
            SetSystemLanguage(sysLanguage);
        }
        else if (sysLanguage != curSystemLanguage)
        {
            sysLanguage = curSystemLanguage;
            SetSystemLanguage(sysLanguage);
            currentLanguage = curSystemLanguage;
            SetCurrentLanguage(currentLanguage);
        }


        if (string.IsNullOrEmpty(currentLanguage))
        {
            currentLanguage = sysLanguage;
            SetCurrentLanguage(currentLanguage);
        }
        else if (!LanguageList.Contains(currentLanguage))
        {
            currentLanguage = LanguageEN;
            SetCurrentLanguage(currentLanguage);
        }
        Log("currentLanguage " + currentLanguage);
        return currentLanguage;
    }

    private static string getCurrentSystemLanguage()
    {
        string systemLanguage = string.Empty;
        string language = string.Empty;
        try
        {
            systemLanguage = Application.systemLanguage.ToString();
        }
        catch (Exception e)
        {
            Debug.Log("error " + e);
        }
        // Any SystemLanguage name containing Chinese (Chinese, ChineseSimplified,
        // ChineseTraditional) maps to zh_CN. Everything else becomes en, including a failed read
        // that leaves the string empty.
        if (systemLanguage.Contains(SystemLanguage.Chinese.toString()))
        {
            language = LanguageZH;
        }
        else
        {
            language = LanguageEN;
        }
        return language;
    }


    /// <summary>
    /// Goes through GetCurrentLanguage, so it can also rewrite the stored language values.
    /// </summary>
    public static bool IsChineseLanguage()
    {
        return GetCurrentLanguage() == LanguageZH;
    }

    public static string GetLocalizedFileName(string key)
    {
        return string.Format("Localizable-{0}.json", key);

    }
    //获取带language的国际化文件
    public static string GetCurrentLocalizedFileName()
    {
        string language = GetCurrentLanguage();
        return GetLocalizedFileName(language);

    }
    public static string GetLocalizedFileNameWithXML()
    {
        
        return GetLocalizedFileNameWithXML(GetCurrentLanguage());

    }
    public static string GetLocalizedFileNameWithXML(string key)
    {
        Log("GetCurrentLanguage " + key);
        return string.Format("LocalizableXML-{0}.xml", key);

    }

    public static string LocalizedStringForKey(string key, bool toUpper = true)
    {
        return ConfigHandler<LocalizableDataHandler>.Instance.LocalizedStringForKey(key, toUpper);
    }


    /// <summary>
    /// 使用默认值
    /// </summary>
    /// <returns><c>true</c>, if custom switch was gotten, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
    public static bool getCustomSwitch(string key)
    {
        return getCustomSwitch(key, "yes");
    }

    /// <summary>
    /// A missing or empty value is replaced by defaultValue and written back. Only the exact string
    /// yes reads as on, so a default other than yes reads as off.
    /// </summary>
    public static bool getCustomSwitch(string key, string defaultValue)
    {
        string stringValue = Common.StringFromUserDefaults(key);
        if ((stringValue == null) || (stringValue == ""))
        {
            stringValue = defaultValue;
            SetStringToUserDefaults(stringValue, key);
        }
        return stringValue == "yes";
    }

    /// <summary>
    /// A null stored value is replaced by defaultValue, which is also persisted for the next read.
    /// </summary>
    public static object getCustomValue(string key, object defaultValue)
    {
        object value = Common.ObjectFromUserDefaults(key);
        if (value == null)
        {
            value = defaultValue;
            SetObjectToUserDefaults(value, key);
        }
        return value;
    }


    public static void setCustomSwitch(bool value, string key)
    {
        SetStringToUserDefaults(value ? "yes" : "no", key);
    }

    public static void setCustomValue(object value, string key)
    {
        SetObjectToUserDefaults(value, key);
    }

    /// <summary>
    /// Applies the sorting layer to this object's graphics and then, for containers, to every
    /// descendant, depth first.
    /// </summary>
    public static void ChangeGraphicsLayer(DisplayObject displayObj, string layer)
    {
        if (displayObj.isNull())
        {
            return;
        }
        resetGraphicsLayer(displayObj.graphics, layer);

        // The as cast yields null for objects that are not containers, which ends the recursion
        // there.
        Container cont = displayObj as Container;
        if (!cont.isNull())
        {
            for (int i = 0; i < cont.numChildren; ++i)
            {
                ChangeGraphicsLayer(cont.GetChildAt(i), layer);
            }
           
        }
    }

    private static void resetGraphicsLayer(NGraphics graphics, string layer)
    {
        if (graphics.isNull())
        {
            return;
        }
        Common.Log("resetGraphicsLayer " + layer);
        graphics.meshRenderer.sortingLayerName = layer;
    }

    

    public static string ReadAllTextStreamingAssets(string relativeURL)
    {
        string filePath = null;
        string fileContext = null;
        // The path points into the assets folder of the archive at Application.dataPath and is
        // read with File.ReadAllText.
        filePath = "jar:file://" + Application.dataPath + "!/assets/" + relativeURL;

        if (filePath != null)
        {
            if (filePath.Contains("://"))
            {
                fileContext = File.ReadAllText(filePath);
            }
            else
            {
                fileContext = File.ReadAllText(filePath);
            }
        }

        return fileContext;
    }

    /// <summary>
    /// 比较包外版本号
    /// </summary>
    /// <returns><c>true</c>, if app version was compared, <c>false</c> otherwise.</returns>
    /// <param name="version">Version.</param>
    public static bool compareAppVersion(string version)
    {
        if (version == null) return false;
        // True when the given version is newer than the installed app version; null gives false.
        return compareAppVersionMore(Application.version, version);
    }

    /// <summary>
    /// True only when version2 is strictly newer than version1. Dot-separated parts are compared as
    /// integers from left to right, and a missing part counts as 0. Examples: 1.2 vs 1.2.1 gives
    /// true; 1.10 vs 1.9 gives false; equal versions or an empty input give false.
    /// </summary>
    public static bool compareAppVersionMore(string version1, string version2)
    {
        if (string.IsNullOrEmpty(version1) || string.IsNullOrEmpty(version2))
        {
            return false;
        }
        bool result = false;
        string[] version1Array = version1.Split('.');
        string[] version2Array = version2.Split('.');
        int maxCount = Math.Max(version1Array.Length, version2Array.Length);
        int curIndex1 = 0, curIndex2 = 0;
        for (int i = 0; i < maxCount; ++i)
        {
            curIndex1 = 0;
            if (i < version1Array.Length)
            {
                curIndex1 = ObjectConvert.toInt(version1Array[i]);
            }
            curIndex2 = 0;
            if (i < version2Array.Length)
            {
                curIndex2 = ObjectConvert.toInt(version2Array[i]);
            }
            if (curIndex2 > curIndex1)
            {
                result = true;
                break;
            }
            else if (curIndex2 < curIndex1)
            {
                result = false;
                break;
            }
        }

        return result;
    }


    #endregion
    //将一组数字按照权重随机出一个值
    public static int CountWeight(Dictionary<int, int> dictionary)
    {
        int sumWeight = 0;
        foreach (var pair in dictionary)
        {
            sumWeight += pair.Value;
        }
        int resultValue = 0;
        int rWeight = sumWeight.toCCRandomIndex();
        foreach (var pair in dictionary)
        {
            rWeight -= pair.Value;
            if (rWeight <= 0)
            {
                resultValue = pair.Key;
                break;
            }
        }
        return resultValue;
    }

    /// <summary>
    /// Same walk with weights converted by ObjectConvert.toInt; if no key is chosen, the result is
    /// an empty string.
    /// </summary>
    public static string CountWeight(Dictionary<string, object> dictionary)
    {
        int sumWeight = 0;
        foreach (var pair in dictionary)
        {
            sumWeight += ObjectConvert.toInt(pair.Value);
        }
        string resultValue = string.Empty;
        int rWeight = sumWeight.toCCRandomIndex();
        foreach (var pair in dictionary)
        {
            rWeight -= ObjectConvert.toInt(pair.Value);
            if (rWeight <= 0)
            {
                resultValue = pair.Key;
                break;
            }
        }
        return resultValue;
    }
    //复制识别码到剪切板
    public static void CopyCodeToClipboard(string str)
    {
        UniClipboard.SetText(str);
    }
    //获取剪切板内容
    public static string GetClipboardString()
    {
        return UniClipboard.GetText();
    }

    /// <summary>
    /// 震动引擎开关
    /// </summary>
    /// <returns></returns>
    public static bool GetTapticEngineSwitch()
    {
        // The first read stores true and also sets CommonConfig.TapticEngine. Later reads return
        // the stored value without touching CommonConfig.
        if (!Common.ContainsUserDefaults("TapticEngineSwitch"))
        {
            Common.SetBoolToUserDefaults(true, "TapticEngineSwitch");
            CommonConfig.TapticEngine = true;
            return true;
        }
        else
        {
            return Common.BoolFromUserDefaults("TapticEngineSwitch");
        }
    }

    public static void ONOFFTapticEngineSwitch(bool onoff)
    {
        // Persists the choice and applies it to CommonConfig at once.
        Common.SetBoolToUserDefaults(onoff, "TapticEngineSwitch");
        CommonConfig.TapticEngine = onoff;
    }

}

using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

/// <summary>
/// The game's texts in the current language: Localizable-&lt;lang&gt;.json maps each key to its text,
/// and LocalizableXML-&lt;lang&gt;.xml, when present, is the FairyGUI string source that translates
/// the UI packages. A key with no text shows as the key itself.
/// </summary>
public sealed class LocalizableDataHandler : ConfigHandler<LocalizableDataHandler>
{
    private Dictionary<string, object> _strings;

    protected override void OnInit()
    {
        _configRelativeURL = null;
    }

    /// <summary>
    /// Seconds, as the unit after a duration.
    /// </summary>
    public string TimeUnitS
    {
        get { return LocalizedStringForKey("TimeUnitS", false); }
    }

    /// <summary>
    /// The languages of Common.LanguageList; each title is the key of the language's own name.
    /// </summary>
    public List<LocalizableConfig> GetLanguageList()
    {
        List<LocalizableConfig> list = new List<LocalizableConfig>();
        foreach (string language in Common.LanguageList)
        {
            list.Add(new LocalizableConfig(language, language));
        }
        return list;
    }

    /// <summary>
    /// Reads the texts of the current language again; the first lookup also loads them.
    /// </summary>
    public void ReloadCurrentLocalizable()
    {
        TextAsset textAsset = FileUtils.Instance.LoadFromFile<TextAsset>(Common.GetCurrentLocalizedFileName());
        if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
        {
            _strings = new Dictionary<string, object>();
            return;
        }
        _strings = JsonParse.DeserializeObject<Dictionary<string, object>>(textAsset.text);
    }

    public void ReloadFairyLocalizable()
    {
        TextAsset textAsset = FileUtils.Instance.LoadFromFile<TextAsset>(Common.GetLocalizedFileNameWithXML());
        if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
        {
            return;
        }
        UIPackage.SetStringsSource(XML.Parse(textAsset.text));
    }

    public string LocalizedStringForKey(string key, bool toUpper)
    {
        if (_strings == null)
        {
            ReloadCurrentLocalizable();
        }
        string text = DictionaryConvert.stringValue(_strings, key, key);
        if (text == null)
        {
            return null;
        }
        return toUpper ? text.ToUpper() : text;
    }
}

/*
 * Holds one upgrade record and converts it to and from a string-keyed dictionary. reloadDataByData
 * reads saved values with defaults, reloadDataByConfig resets the record to zero for a given id,
 * and toDictionary writes the four saved fields back.
 */
using System.Collections.Generic;

public class AdFreeUpgradeData
{
    public  int id;
    public  bool isEffect;
    public  int effectId;
    public  int upgradeCount;
    public  int needUpgradeCount;

    public Dictionary<string, object> cacheData;

    public AdFreeUpgradeData()
    {
        cacheData = new Dictionary<string, object>();
    }
    public void reloadDataByData(Dictionary<string, object> parameters)
    {
        id = DictionaryConvert.intValue(parameters, "id", 0);
        upgradeCount = DictionaryConvert.intValue(parameters, "upgradeCount", 0);
        isEffect = DictionaryConvert.boolValue(parameters, "isEffect", false);
        effectId = DictionaryConvert.intValue(parameters, "effectId", 0);
    }
    public void reloadDataByConfig(int id)
    {
        this.id = id;
        upgradeCount = 0;
        isEffect = false;
        effectId = 0;
    }
    public Dictionary<string, object> toDictionary()
    {
        // Fills and returns the same cacheData instance on every call, so a dictionary returned
        // earlier changes when this is called again.
        cacheData["id"] = id;
        cacheData["effectId"] = effectId;
        cacheData["upgradeCount"] = upgradeCount;
        cacheData["isEffect"] = isEffect;
        return cacheData;
    }
}

using System.Collections.Generic;

/// <summary>
/// Offline earnings (offline.json): offlineCF scales the offline gold, adsRate and gemRate are the
/// factors after an ad or gems, and only offline times of at least minTime seconds pay, for at most
/// maxTime seconds.
/// </summary>
public class OfflineConfig
{
    public float offlineCF { get; private set; }
    public float adsRate { get; private set; }
    public float gemRate { get; private set; }
    public int maxTime { get; private set; }
    public int minTime { get; private set; }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        offlineCF = DictionaryConvert.floatValue(config, "offlineCF", 1f);
        adsRate = DictionaryConvert.floatValue(config, "adsRate", 1f);
        gemRate = DictionaryConvert.floatValue(config, "gemRate", 1f);
        maxTime = DictionaryConvert.intValue(config, "maxTime", 0);
        minTime = DictionaryConvert.intValue(config, "minTime", 0);
    }
}

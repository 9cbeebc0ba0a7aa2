using System.Collections.Generic;

/// <summary>
/// One ad prop offer (adProp.json): id (1 gold, 2 speed-up, 3 human explosion, 4 space skill),
/// interval seconds before it is offered, stayTime seconds it stays (-1 or less: until taken), and
/// the boost for watching an ad (ad) or for players without ads (notAd).
/// </summary>
public class AdPropConfig
{
    public int id { get; private set; }
    public float interval { get; private set; }
    public float stayTime { get; private set; }
    public AdPropExtend ad { get; private set; }
    public AdPropExtend notAd { get; private set; }

    public void reloadConfig(Dictionary<string, object> config)
    {
        id = DictionaryConvert.intValue(config, "id", 0);
        interval = DictionaryConvert.floatValue(config, "interval", 0);
        stayTime = DictionaryConvert.floatValue(config, "stayTime", 0);
        ad = new AdPropExtend();
        ad.reloadConfig(DictionaryConvert.dictionaryValue(config, "ad"));
        notAd = new AdPropExtend();
        notAd.reloadConfig(DictionaryConvert.dictionaryValue(config, "notAd"));
    }
}

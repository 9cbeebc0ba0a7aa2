/*
 * Tracks how often one shop product has been bought. It loads either from saved data, looking the
 * config up by productId, or straight from a config with a count of 0. toDictionary writes
 * productId and currentCount back out.
 */
using System.Collections.Generic;

public class ShopProductData
{
    public int currentCount;

    public ShopProductConfig config { get; private set; }
    public int productId { get; private set; }

    private Dictionary<string, object> cacheData;

    public void reloadDataByData(Dictionary<string, object> parameters,
        Dictionary<int, ShopProductConfig> shopProductConfigs)
    {
        productId = parameters.intValue("productId");
        currentCount = parameters.intValue("currentCount");

        // The indexer throws if productId has no config entry.
        config = shopProductConfigs[productId];

        updateValue();
    }

    public void reloadDataByConfig(ShopProductConfig shopProductConfig)
    {
        productId = shopProductConfig.ProductId;

        config = shopProductConfig;

        currentCount = 0;

        updateValue();
    }

    private void updateValue()
    {
        cacheData = new Dictionary<string, object>();
    }

    public bool checkReachLimit()
    {
        // A limit of 0 or less means unlimited; a limit of 3 with currentCount 3 has been reached.
        if (config.LimitCount <= 0) return false;

        return currentCount >= config.LimitCount;
    }

    public Dictionary<string, object> toDictionary()
    {
        // Writes into the dictionary made at load time and returns that same object. It is null
        // until a reload has run, and each call also updates any instance handed out earlier.
        cacheData["productId"] = productId;
        cacheData["currentCount"] = currentCount;
        return cacheData;
    }
}

/*
 * Defines shop constants for product types, product ids and notification names. ShopDataHandler
 * loads product configs keyed by ProductId and merges saved purchase records from the user-data
 * "data" list with config defaults. It also forwards successful "PurchaseResult" HTTP messages as
 * BuyProductResult carrying the product's config. The lookup helpers filter by Type and Visible
 * and sort by Order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopProductType
{
    public const string vip = "vip";
    public const string gem = "resourceGem";
    public const string removeAds = "removeAds";
    public const string giftPack = "giftPack";
    public const string piggyBank = "piggyBank";
}

public class ShopProductId
{
    public const int Subscription = 1;//月卡
    public const int RemoveAds = 2;//无广告
}

public class ShopNotification
{
    public const string BuyProductResult = "BuyProductResult";//购买物品结果通知
    public const string BuyProductResultFollowup = "BuyProductResultFollowup";//购买物品结果后续通知
}

internal sealed class ShopDataHandler : DataHandler<ShopDataHandler>
{
    public const string WebSocketModuleShopProduct = "Shop";
    public const string WebSocketActionBuyProduct = "buyProduct";

    private Dictionary<int, ShopProductConfig> shopProductConfigs;
    public Dictionary<int, ShopProductData> shopProductDatas;

    /// <summary>
    /// False when no product of type removeAds exists; otherwise true once its record's
    /// currentCount is above zero.
    /// </summary>
    public bool adsRemoved
    {
        get
        {
            ShopProductData data = GetShopProductData(ShopProductType.removeAds);
            if (data == null)
            {
                return false;
            }
            return data.currentCount > 0;
        }
    }


    /// <summary>
    /// Unregisters the listener added in OnInit; a finalizer runs only when the garbage collector
    /// collects the handler.
    /// </summary>
    ~ShopDataHandler()
    {
        GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("PurchaseResult", this);
    }

    protected override void OnInit()
    {
        _configRelativeURL = "shop.json";
        _tableName = "shop";

        // Failed purchases are ignored. The product id comes from the request's userData, and the
        // posted config is null when that id is not configured.
        GameLib.NotificationCenter.NotificationCenter.Default.Register("PurchaseResult", this, (GameLib.NotificationCenter.NotificationMessage msg) =>
        {
            var httpMsg = msg.UserInfo as GameHTTP.HTTPMessage;
            if (httpMsg.ErrorCode != GameHTTP.HTTPErrorCode.Ok)//成功是0
            {
                return;
            }
            int productId = (msg.Source as GameHTTP.HTTPRequest).userData.toInt();
            ShopProductConfig config = GetConfigData(productId);
            GameLib.NotificationCenter.NotificationCenter.Default.Post(ShopNotification.BuyProductResult, httpMsg, config);
        });
        

        shopProductConfigs = new Dictionary<int, ShopProductConfig>();
        shopProductDatas = new Dictionary<int, ShopProductData>();
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        //load shopProductConfigs
        shopProductConfigs.Clear();
        foreach (var item in _config.dictionaryValue("config"))
        {
            var cc = new ShopProductConfig();
            cc.ReloadConfig(item.Value.toDictionary());
            // Add throws on a duplicate ProductId.
            shopProductConfigs.Add(cc.ProductId, cc);
        }
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();

        // Saved records come first, with later duplicates overwriting earlier ones; configured
        // products with no record then get defaults, and the merged set is written back to "data".
        var cds = _userData.listValue("data");
        if (cds != null)
        {
            foreach (var cld in cds)
            {
                var cd = new ShopProductData();
                cd.reloadDataByData(cld.toDictionary(), shopProductConfigs);
                shopProductDatas[cd.productId] = cd;
            }
        }

        foreach (var item in shopProductConfigs)
        {
            ShopProductData cd = null;
            if (!shopProductDatas.TryGetValue(item.Key, out cd))
            {
                cd = new ShopProductData();
                cd.reloadDataByConfig(item.Value);
                shopProductDatas[cd.productId] = cd;
            }
        }

        cacheUserData();
    }

    public override void SaveCacheData()
    {
        foreach (var item in shopProductDatas)
        {
            item.Value.toDictionary();
        }

        base.SaveCacheData();
    }

    /// <summary>
    /// Replaces "data" with a fresh serialisation of every record.
    /// </summary>
    public void cacheUserData()
    {
        List<object> cds = new List<object>();
        foreach (var item in shopProductDatas)
        {
            cds.Add(item.Value.toDictionary());
        }
        _userData["data"] = cds;
    }

    /// <summary>
    /// Returns the first match in dictionary enumeration order, so with several products of one
    /// type, which one is returned is not fixed by this code.
    /// </summary>
    public ShopProductData GetShopProductData(string type)
    {
        foreach (var keyValue in shopProductDatas)
        {
            ShopProductData data = keyValue.Value;
            if (data.config.Type == type)
            {
                return data;
            }
        }
        return null;
    }

    public ShopProductConfig GetShopProductConfig(string type)
    {
        foreach (var keyValue in shopProductConfigs)
        {
            if (keyValue.Value.Type == type)
            {
                return keyValue.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new list of the visible products of one type, in ascending Order.
    /// </summary>
    public List<ShopProductConfig> GetShopProducts(string type)
    {
        var configs = new List<ShopProductConfig>();
        foreach (var item in shopProductConfigs)
        {
            if (item.Value.Visible && item.Value.Type == type)
            {
                configs.Add(item.Value);
            }
        }
        configs.Sort((ShopProductConfig x, ShopProductConfig y) =>
        {
            return x.Order.CompareTo(y.Order);
        });
        return configs;
    }

    /// <summary>
    /// Visible products with a product identifier, in dictionary order and unsorted.
    /// </summary>
    public List<ShopProductConfig> GetAllIAPProducts()
    {
        var configs = new List<ShopProductConfig>();
        foreach (var item in shopProductConfigs)
        {
            if (item.Value.Visible && !item.Value.ProductIdentifier.isNull())
            {
                configs.Add(item.Value);
            }
        }
        return configs;
    }

    /// <summary>
    /// Reads the raw config again, so invisible products are included too; builds and sorts a new
    /// list by "order" on every access.
    /// </summary>
    public List<Dictionary<string, object>> IAPProductConfigs
    {
        get
        {
            var shopProductConfigs = _config.dictionaryValue("config");
            var list = new List<Dictionary<string, object>>();
            foreach (var item in shopProductConfigs)
            {
                var productConfig = item.Value.toDictionary();
                if (!string.IsNullOrEmpty(productConfig.stringValue("productIdentifier")))
                {
                    list.Add(productConfig);
                }
            }
            list.Sort((x, y) =>
            {
                return x.intValue("order").CompareTo(y.intValue("order"));
            });
            return list;
        }
    }
    public ShopProductConfig GetConfigData(int productId)
    {
        return shopProductConfigs.objectValue(productId, null);
    }

    /// <summary>
    /// Picks the lowest-Order visible product of the type whose first reward count exceeds
    /// lackCount, else the highest-Order one, else null. Example: rewards 100, 500, 1000 with
    /// lackCount 300 give the 500 product; lackCount 2000 gives the 1000 product.
    /// </summary>
    public ShopProductConfig GetConfigData(string type, long lackCount)
    {
        List<ShopProductConfig> shopListConfig = new List<ShopProductConfig>();

        foreach (var item in shopProductConfigs)
        {
            ShopProductConfig spc = item.Value;
            if (spc.Visible && type.Equals(item.Value.Type))
            {
                shopListConfig.Add(spc);
            }
        }

        shopListConfig.Sort((ShopProductConfig x, ShopProductConfig y) =>
        {
            return x.Order.CompareTo(y.Order);
        });

        ShopProductConfig result = null;
        for (int i = 0; i < shopListConfig.Count; i++)
        {
            var rewardData = ConfigHandler<RewardDataHandler>.Instance.
                GetFirstReward(shopListConfig[i].RewardId);

            double count = rewardData.Count;
            var config = shopListConfig.objectValue(i);
            if (count > lackCount)
            {
                result = config;
                break;
            }
            // Keeps the last product checked, so when no reward is large enough the loop ends on
            // the highest-Order product.
            result = config;
        }
        return result;
    }

    /// <summary>
    /// Removes at most one verified transaction: the first whose product id matches and is
    /// configured.
    /// </summary>
    public void removeVerifiedIAPData(int productId)
    {

        List<GamePurchasing.IAPData> iapsData = SingletonData<GamePurchasing.IAPManager>.Instance.GetVerifiedIAPData();
        if (iapsData == null || iapsData.Count == 0)
        {
            return;
        }

        foreach (var iapData in iapsData)
        {
            if (productId == iapData.productId.toInt() && GetConfigData(productId) != null)
            {
                SingletonData<GamePurchasing.IAPManager>.Instance.RemoveTransaction(iapData);
                return;
            }
        }

    }

}

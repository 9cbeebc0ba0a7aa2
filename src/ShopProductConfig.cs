/*
 * Holds the settings of one shop product, read from a config dictionary by ReloadConfig, plus
 * lookups built on them. A fixed reward id takes precedence. When it is 0, LevelRewardId picks the
 * reward for the current user level from LevelRewards, which ReloadConfig rebuilds from a map of
 * level strings to reward ids. CheckResourceEnough and RewardKeyCount pass CostId and RewardId on
 * to the shared config handlers.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class ShopProductConfig
{
    public Dictionary<string, object> Config { get; private set; }
    public int ProductId { get; private set; }
    public string Type { get; private set; }
    public int Order { get; private set; }
    public bool Visible { get; private set; }
    public int CostId { get; private set; }
    public int RewardId { get; private set; }
    public string Title { get; private set; }
    public string Desc { get; private set; }
    public float Price { get; private set; }
    public string Url { get; private set; }
    public ProductType ProductType { get; private set; }
    public string ProductIdentifier { get; private set; }
    public float Bonus { get; private set; }
    public bool IsHot { get; private set; }
    public int LimitCount { get; private set; }
    public Dictionary<int, ShopLevelRewardConfig> LevelRewards { get; private set; }

    public ServerErrorCode CheckResourceEnough
    {
        // ObjectDataHandler checks the cost from CostId alone, and the result is a server error
        // code rather than a bool.
        get { return ConfigHandler<ObjectDataHandler>.Instance.CheckEnough(CostId); }
    }

    public int LevelRewardId
    {
        get
        {
            // A non-zero fixed reward wins; otherwise the level decides. With RewardId 0, user
            // level 5 and levelRewards {"5": 12} the result is 12; a level with no entry gives 0.
            if (RewardId != 0) return RewardId;

            var levelReward = GetLevelReward(DataHandler<UserDataHandler>.Instance.GameUserData.userLevel);
            if (levelReward.isNull()) return 0;

            return levelReward.RewardId;
        }
    }

    public ObjectKeyCount RewardKeyCount
    {
        get { return ConfigHandler<RewardDataHandler>.Instance.GetFirstReward(RewardId); }
    }

    public ShopLevelRewardConfig GetLevelReward(int level)
    {
        // A level with no entry yields null.
        return LevelRewards.objectValue(level, null);
    }

    public void ReloadConfig(Dictionary<string, object> config)
    {
        Config = config;

        ProductId = Config.intValue("productId");
        Type = Config.stringValue("type");
        Order = Config.intValue("order");
        Visible = Config.boolValue("visible");
        CostId = Config.intValue("costId");
        RewardId = Config.intValue("rewardId");
        Title = Config.stringValue("title");
        Desc = Config.stringValue("desc");
        Price = Config.floatValue("price");
        Url = Config.stringValue("url");
        Bonus = Config.floatValue("bonus");
        IsHot = Config.boolValue("isHot");
        LimitCount = Config.intValue("limitCount");
        ProductIdentifier = Config.stringValue("productIdentifier");
        // The stored int becomes Unity IAP's ProductType by a plain enum cast.
        ProductType = (ProductType) Config.intValue("productType");

        // Rebuilt on every reload, so levels from an earlier config do not linger; an absent or
        // empty levelRewards leaves it empty.
        LevelRewards = new Dictionary<int, ShopLevelRewardConfig>();
        var levelRewardsConfig = Config.dictionaryValue<string, object>("levelRewards");
        if (levelRewardsConfig.isEmpty() == false)
        {
            foreach (var pair in levelRewardsConfig)
            {
                var levelRewardConfig = new ShopLevelRewardConfig();
                // Keys arrive as strings and become int levels; Add throws if two keys give the
                // same level.
                levelRewardConfig.Level = pair.Key.toInt();
                levelRewardConfig.RewardId = pair.Value.toInt();
                LevelRewards.Add(levelRewardConfig.Level, levelRewardConfig);
            }
        }
    }
}

/*
 * Parses the protobuf reward config into ConfigRoot and reads rewards by id from its Config map.
 * Every lookup uses the map indexer, so rewardId must exist in the map or the call throws
 * KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;


public sealed class RewardDataHandler : ConfigHandler<RewardDataHandler>
{
    public RewardConfigRoot ConfigRoot { get; private set; }

    protected override void OnInit()
    {
        isProtobuf = true;

        _configRelativeURL = "reward.bytes";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        ConfigRoot = RewardConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }

    /// <summary>
	/// 获取 首次获取奖励
    /// </summary>
    public ObjectKeyCount GetFirstReward(int rewardId)
    {
        return GetRewardConfig(rewardId).FirstReward;
    }

    /// <summary>
    /// 获取奖励列表
    /// </summary>
    public List<ObjectKeyCount> GetRewardList(int rewardId)
    {
        // Converts the reward's repeated List field into a List<ObjectKeyCount> through
        // RepeatedFieldConvert.
        return RepeatedFieldConvert.toList(ConfigRoot.Config[rewardId].List, null);
    }

    public Google.Protobuf.Collections.MapField<int, RewardConfig> GetRewardConfigs()
    {
        return ConfigRoot.Config;
    }

    public RewardConfig GetRewardConfig(int rewardId)
    {
        return ConfigRoot.Config[rewardId];
    }
}

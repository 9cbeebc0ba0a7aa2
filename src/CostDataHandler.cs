/*
 * Reads cost definitions from the protobuf file cost.bytes and looks them up by cost id, returning
 * either the first-use cost or the full list of costs.
 */
using System.Collections.Generic;
using Google.Protobuf.Collections;

public sealed class CostDataHandler : ConfigHandler<CostDataHandler>
{
    private CostConfigRoot _configRoot;

    #region implemented abstract members of ConfigHandler
    protected override void OnInit()
    {
        isProtobuf = true;
        _configRelativeURL = "cost.bytes";
    }
    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        _configRoot = CostConfigRoot.Parser.ParseFrom(textAsset.bytes);
    }
    #endregion

    public CostConfig GetCostConfig(int costId)
    {
        // OnLoadConfig must have run first, otherwise _configRoot is null. An id absent from the
        // Config map throws instead of returning null, and every getter below goes through here.
        return _configRoot.Config[costId];
    }

    /// <summary>
    /// 获取第一次使用的代价
    /// </summary>
    public ObjectKeyCount GetFirstCost(int costId)
    {
        return GetCostConfig(costId).FirstCost;
    }

    /// <summary>
    /// 获取代价RepeatedField类型
    /// </summary>
    public RepeatedField<ObjectKeyCount> GetCostRepeatField(int costId)
    {
        return GetCostConfig(costId).List;
    }

    /// <summary>
    /// 获取代价列表
    /// </summary>
    public List<ObjectKeyCount> GetCostList(int costId)
    {
        return RepeatedFieldConvert.toList(GetCostRepeatField(costId), null);
    }
}

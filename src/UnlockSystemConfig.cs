using System.Collections.Generic;


/// <summary>
/// <see cref="UnlockSystemManager"/> 配置
/// </summary>
public class UnlockSystemConfig
{
    /// <summary>
    /// 配置
    /// </summary>
    public Dictionary<string, object> Config { get; private set; }

    /// <summary>
    /// <see cref="UnlockSystemType"/>
    /// </summary>
    public UnlockSystemType Type { get; private set; }

    /// <summary>
    /// 系统 key
    /// </summary>
    public string Key { get; set; }

    /// <summary>
    /// <see cref="UnlockConditionType"/>
    /// </summary>
    public int UnlockId { get; private set; }

    /// <summary>
    /// 隐藏 <see cref="UI_UnlockTipsType"/> 界面
    /// </summary>
    public bool HideUnlockUI { get; private set; }

    /// <summary>
    /// 解锁后触发引导，如这个系统并不存在，会忽略
    /// </summary>
    public bool TriggerGuide { get; private set; }

    /// <summary>
    /// 这个系统的 <see cref="UnlockConditionType"/> 配置
    /// </summary>
    public UnlockConditionConfig UnlockConditionConfig { get; private set; }

    /// <summary>
    /// <see cref="UnlockSystemType.Parent"/> 的子系统配置
    /// </summary>
    public Dictionary<string, UnlockSystemConfig> Configs { get; private set; }

    /// <summary>
    /// 重载配置
    /// </summary>
    /// <param name="config"></param>
    public void ReloadConfig(Dictionary<string, object> config)
    {
        Config = config;

        // The presence of unlockId marks a leaf system. Otherwise every entry is treated as a
        // child system config and parsed recursively.
        if (Config.TryGetValue("unlockId", out object unlockId))
        {
            Type = UnlockSystemType.System;
            Configs = null;

            UnlockId = ObjectConvert.toInt(unlockId);
            HideUnlockUI = DictionaryConvert.boolValue(Config, "hideUnlockUI");
            TriggerGuide = DictionaryConvert.boolValue(Config, "triggerGuide");

            // Assumes UnlockSystemDataHandler has already loaded condition configs; the lookup
            // happens now, not lazily.
            UnlockConditionConfig = DataHandler<UnlockSystemDataHandler>.Instance.GetUnlockConditionConfig(UnlockId);
        }
        else
        {
            Type = UnlockSystemType.Parent;
            UnlockId = 0;
            HideUnlockUI = false;
            TriggerGuide = false;
            UnlockConditionConfig = null;

            Configs = new Dictionary<string, UnlockSystemConfig>();
            foreach (var item in Config)
            {
                var childSystem = new UnlockSystemConfig();
                childSystem.Key = item.Key;
                // Each child value must convert to a dictionary; a child without unlockId becomes
                // a nested Parent.
                childSystem.ReloadConfig(ObjectConvert.toDictionary(item.Value));

                Configs.Add(item.Key, childSystem);
            }
        }
    }

    /// <summary>
    /// 获取 <see cref="UnlockSystemType.Parent"/> 的配置
    /// </summary>
    public UnlockSystemConfig GetChildSystemConfig(string key)
    {
        if (this.Type == UnlockSystemType.System)
        {
            // Leaf systems have no children, so null is returned without touching the null
            // Configs.
            return null;
        }

        return DictionaryConvert.objectValue(Configs, key, null);
    }
}

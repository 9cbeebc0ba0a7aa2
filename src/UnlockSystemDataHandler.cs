using System;
using System.Collections.Generic;
using GameLib.NotificationCenter;

/// <summary>
/// Features that unlock with the player's level (unlockSystem.json): "system" maps each system key
/// to {unlockId, hideUnlockUI, triggerGuide}, or to an object of child systems; "condition" lists
/// the conditions {unlockId, level | exp and level | foodId}. The "unlockSystem" table, kept per
/// world like the level, holds true for each system unlocked. Each unlock is posted as
/// "UnlockSystem" with the system key as source and its UnlockSystemData as user info.
/// </summary>
public sealed class UnlockSystemDataHandler : DataHandler<UnlockSystemDataHandler>
{
    public const string EventRebirthSystem = "eventRebirth";

    private Dictionary<int, UnlockConditionConfig> _conditionConfigs;
    private UnlockSystemConfig _systemConfig;
    private Dictionary<string, UnlockSystemData> _systemDatas;

    // Systems already posted since the data was loaded: the first check after a load posts every
    // unlocked system, so a new scene shows them; later checks post only new unlocks.
    private HashSet<string> _postedSystems;

    /// <summary>
    /// Asked by the level check whether a system may unlock in the world being played; set from
    /// the current EventData.
    /// </summary>
    public Func<string, bool> updateUnlockSystem { get; set; }

    protected override void OnInit()
    {
        _configRelativeURL = "unlockSystem.json";
        _tableName = "unlockSystem";
        hasTableExtraPrefix = true;
        needClearDataByRebirth = true;
        _conditionConfigs = new Dictionary<int, UnlockConditionConfig>();
        _systemDatas = new Dictionary<string, UnlockSystemData>();
        _postedSystems = new HashSet<string>();
    }

    protected override void OnLoadConfig(UnityEngine.TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);

        // Conditions first: each system looks its condition up while it loads.
        _conditionConfigs.Clear();
        List<object> conditions = DictionaryConvert.listValue(_config, "condition", null);
        if (conditions != null)
        {
            foreach (object item in conditions)
            {
                UnlockConditionConfig condition = new UnlockConditionConfig();
                condition.ReloadConfig(ObjectConvert.toDictionary(item));
                _conditionConfigs[condition.UnlockId] = condition;
            }
        }

        _systemConfig = new UnlockSystemConfig();
        _systemConfig.ReloadConfig(DictionaryConvert.dictionaryValue(_config, "system", null) ?? new Dictionary<string, object>());
    }

    public UnlockConditionConfig GetUnlockConditionConfig(int unlockId)
    {
        UnlockConditionConfig condition;
        _conditionConfigs.TryGetValue(unlockId, out condition);
        return condition;
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        _systemDatas.Clear();
        _postedSystems.Clear();
        Dictionary<string, object> saved = DictionaryConvert.dictionaryValue(_userData, "system", null);
        foreach (var item in _systemConfig.Configs)
        {
            UnlockSystemData data = new UnlockSystemData();
            data.System = item.Key;
            object value = saved == null ? null : DictionaryConvert.objectValue(saved, item.Key);
            if (item.Value.Type == UnlockSystemType.System)
            {
                data.ReloadUnlocked(value != null && ObjectConvert.toBool(value));
            }
            else
            {
                // Every child gets an entry, locked unless saved otherwise.
                Dictionary<string, object> children = new Dictionary<string, object>();
                foreach (var child in item.Value.Configs)
                {
                    children[child.Key] = false;
                }
                if (value != null)
                {
                    DictionaryConvert.addEntriesFromDictionary(children, ObjectConvert.toDictionary(value));
                }
                data.ReloadData(children);
            }
            _systemDatas[item.Key] = data;
        }
        cacheUserData();
    }

    public override void SaveCacheData()
    {
        cacheUserData();
        base.SaveCacheData();
    }

    private void cacheUserData()
    {
        Dictionary<string, object> systems = new Dictionary<string, object>();
        foreach (var item in _systemDatas)
        {
            object value = item.Value.toObject(_systemConfig.GetChildSystemConfig(item.Key).Type);
            if (value != null)
            {
                systems[item.Key] = value;
            }
        }
        _userData["system"] = systems;
    }

    /// <summary>
    /// Whether the system (a child of parent when given) is unlocked. A system the config does not
    /// name answers defaultValue.
    /// </summary>
    public bool isSystemUnlocked(string system, string parent = null, bool defaultValue = true)
    {
        UnlockSystemConfig config = _systemConfig.GetChildSystemConfig(parent ?? system);
        if (config != null && parent != null)
        {
            config = config.GetChildSystemConfig(system);
        }
        if (config == null)
        {
            return defaultValue;
        }

        UnlockSystemData data = DictionaryConvert.objectValue(_systemDatas, parent ?? system, null);
        if (data != null && parent != null)
        {
            data = data.GetChildSystem(system);
        }
        return data != null && data.IsUnlocked;
    }

    /// <summary>
    /// Unlocks every system whose condition the level (and, for LevelAndExp, the experience)
    /// meets, then posts the unlocked systems not yet posted since the data was loaded.
    /// </summary>
    public void checkUnlockSystemByLevel(int level)
    {
        foreach (var item in _systemConfig.Configs)
        {
            UnlockSystemData data = _systemDatas[item.Key];
            if (item.Value.Type == UnlockSystemType.System)
            {
                checkUnlockSystem(item.Key, item.Value, data, level);
            }
            else
            {
                foreach (var child in item.Value.Configs)
                {
                    if (child.Value.Type != UnlockSystemType.System)
                    {
                        continue;
                    }
                    if (checkUnlockSystem(child.Key, child.Value, data.GetChildSystem(child.Key), level))
                    {
                        data.Data[child.Key] = true;
                    }
                }
            }
        }
    }

    private bool checkUnlockSystem(string key, UnlockSystemConfig config, UnlockSystemData data, int level)
    {
        if (!data.IsUnlocked && isConditionMet(config.UnlockConditionConfig, level) &&
            (updateUnlockSystem == null || updateUnlockSystem(key)))
        {
            data.ReloadUnlocked(true);
        }
        if (data.IsUnlocked && _postedSystems.Add(key))
        {
            NotificationCenter.Default.Post("UnlockSystem", key, data);
        }
        return data.IsUnlocked;
    }

    private bool isConditionMet(UnlockConditionConfig condition, int level)
    {
        if (condition == null)
        {
            return false;
        }
        if (condition.Type == UnlockConditionType.Level)
        {
            return level >= condition.Level;
        }
        if (condition.Type == UnlockConditionType.LevelAndExp)
        {
            return level > condition.Level ||
                (level == condition.Level && DataHandler<UserDataHandler>.Instance.GameUserData.exp >= condition.Exp);
        }
        // FoodId conditions are met by food, which this game does not have.
        return false;
    }
}

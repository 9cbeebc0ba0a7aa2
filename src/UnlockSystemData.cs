/*
 * Holds saved unlock flags for a group of systems. ReloadData adds incoming entries into the
 * stored dictionary, then makes sure every stored key has a child UnlockSystemData whose
 * IsUnlocked is that entry's value read as a bool. toObject turns data back into its saved shape:
 * a bool for a single system and the whole dictionary for a parent.
 */
using System.Collections.Generic;

/// <summary>
/// <see cref="UnlockSystemManager"/> 数据，解锁表现数据
/// </summary>
public class UnlockSystemData
{
    #region Properties
    private Dictionary<string, object> _data;

    /// <summary>
    /// 数据
    /// </summary>
    public Dictionary<string, object> Data { get { return _data; } }

    /// <summary>
    /// 何种系统
    /// </summary>
    public string System { get; set; }

    /// <summary>
    /// 是否已解锁
    /// </summary>
    public bool IsUnlocked { get; private set; }
    #endregion

    /// <summary>
    /// 解析数据
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public void ReloadData(Dictionary<string, object> data)
    {
        // Empty input returns early, leaving the stored data and children as they were.
        if (DictionaryConvert.isEmpty(data))
        {
            return;
        }

        if (_data == null)
        {
            _data = new Dictionary<string, object>();
        }

        DictionaryConvert.addEntriesFromDictionary(_data, data);

        if (_childSystems == null)
        {
            _childSystems = new Dictionary<string, UnlockSystemData>();
        }

        // Every stored key is re-read, not only the incoming ones, and existing children are
        // reused rather than replaced.
        foreach (var item in _data)
        {
            var childSystem = GetChildSystem(item.Key);
            if (childSystem == null)
            {
                childSystem = new UnlockSystemData();
                childSystem.System = item.Key;

                _childSystems.Add(item.Key, childSystem);
            }

            childSystem.ReloadUnlocked(ObjectConvert.toBool(item.Value));
        }
    }

    #region child
    public Dictionary<string, UnlockSystemData> _childSystems;

    /// <summary>
    /// 获取 <see cref="UnlockSystemType.Parent"/> 的数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public UnlockSystemData GetChildSystem(string key)
    {
        // Passes null as the fallback for an unknown key.
        return DictionaryConvert.objectValue(_childSystems, key, null);
    }
    #endregion

    /// <summary>
    /// 重载解锁状态
    /// </summary>
    /// <param name="isUnlocked"></param>
    public void ReloadUnlocked(bool isUnlocked)
    {
        IsUnlocked = isUnlocked;
    }

    /// <summary>
    /// 转换为对象
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public object toObject(UnlockSystemType type)
    {
        if (type == UnlockSystemType.System)
        {
            return this.IsUnlocked;
        }
        else
        {
            return this.Data;
        }
    }
}

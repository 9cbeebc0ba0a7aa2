/*
 * Tracks ad-driven bonuses for an idle game and saves their progress. Upgrade counters, a rotating
 * ad prop, a tap-house timer and a disaster ad each turn on a timed or counted effect. The *Data
 * and *Config classes read plain dictionaries loaded from config and from saved data, and write
 * their progress back through toDictionary or toCacheData. The *UIData classes wrap those objects,
 * change them as the player acts, and call EducationData.saveAdFreeUpgrade after each change.
 * AdPropUIData and DisasterAdData are state machines: the caller must feed them elapsed time
 * through updateAdProp or update so their timers move.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress for one upgrade counter. Fields fall into two groups: saved progress (id, upgradeCount,
/// isEffect, levelUpIndex, effectId) and tuning read from config. Only the saved progress goes into
/// toDictionary.
/// </summary>
public class AdFreeUpgradeOtherData
{
    public int id;
    public bool isEffect;
    public int upgradeCount;
    public int needUpgradeCount;
    public List<object> needUpgradeCountList;
    public int levelUpIndex;
    public List<object> levelUpList;
    public Dictionary<string, object> cacheData;
    public int cancelCountLevel;
    public float effectTime;
    public int effectId;
    /// <summary>
    /// A fixed config "count" above zero wins outright. Otherwise the "counts" list is scanned in
    /// order, and the first entry whose "level" is at or above the user's level gives the count.
    /// Example: counts [{level 10, count 5}, {level 30, count 8}] with user level 15 skips the
    /// first entry and returns 8. Because the first match wins, the order of the list decides the
    /// result.
    /// </summary>
    public int needCount
    {
        get
        {
            if(needUpgradeCount > 0)
            {
                return needUpgradeCount;
            }

            // The user level is read on every get, so the threshold can change as the player
            // levels up without a reload.
            int userLevel = DataHandler<UserDataHandler>.Instance.GameUserData.userLevel;
            foreach (object item in needUpgradeCountList)
            {
                Dictionary<string, object> data = ObjectConvert.toDictionary(item, null);
                int level = DictionaryConvert.intValue(data, "level", 0);
                int needCount = DictionaryConvert.intValue(data, "count", 0);
                if(userLevel <= level)
                {
                    return needCount;
                }
            }

            // Reached when the list has no entry at or above the user's level, for example user
            // level 40 against the list above.
            return 20;
        }
    }

    public AdFreeUpgradeOtherData()
    {
        
        cacheData = new Dictionary<string, object>();
    }

    /// <summary>
    /// Restores from saved data. Progress comes from parameters, while tuning is always taken fresh
    /// from config, so config changes apply to saved players.
    /// </summary>
    public void reloadDataByData(Dictionary<string, object> parameters,Dictionary<string, object> config)
    {
        id = DictionaryConvert.intValue(parameters, "id", 0);
        upgradeCount = DictionaryConvert.intValue(parameters, "upgradeCount", 0);
        isEffect = DictionaryConvert.boolValue(parameters, "isEffect", false);
        levelUpIndex = DictionaryConvert.intValue(parameters, "levelUpIndex", 0);
        effectId = DictionaryConvert.intValue(parameters, "effectId", 0);
        effectTime = DictionaryConvert.floatValue(config, "effectTime", 0);
        levelUpList = DictionaryConvert.listValue(config, "levelUpList", null);
        needUpgradeCountList = DictionaryConvert.listValue(config, "counts", null);
        cancelCountLevel = DictionaryConvert.intValue(config, "cancelCountLevel", 0);
        needUpgradeCount = DictionaryConvert.intValue(config, "count", 0);
    }

    /// <summary>
    /// Starts this counter from scratch for the given id. All progress is reset to zero or false,
    /// and only the tuning is read from config.
    /// </summary>
    public void reloadDataByConfig(int id, Dictionary<string, object> config)
    {
        this.id = id;
        upgradeCount = 0;
        isEffect = false;
        levelUpIndex = 0;
        effectId = 0;
        effectTime = DictionaryConvert.floatValue(config, "effectTime", 0);
        levelUpList = DictionaryConvert.listValue(config, "levelUpList", null);
        needUpgradeCountList = DictionaryConvert.listValue(config, "counts", null);
        cancelCountLevel = DictionaryConvert.intValue(config, "cancelCountLevel", 0);
        needUpgradeCount = DictionaryConvert.intValue(config, "count", 0);
    }

    /// <summary>
    /// Writes only the progress fields into the reused cacheData dictionary. It returns that same
    /// instance on every call, so a caller that keeps it will see values from later calls.
    /// </summary>
    public Dictionary<string, object> toDictionary()
    {
        cacheData["id"] = id;
        cacheData["upgradeCount"] = upgradeCount;
        cacheData["isEffect"] = isEffect;
        cacheData["levelUpIndex"] = levelUpIndex;
        cacheData["effectId"] = effectId;
        return cacheData;
    }

    /// <summary>
    /// Picks the level from levelUpList by cycling through it. Example: with 3 entries and
    /// levelUpIndex 5, the index is 5 % 3 = 2, so the third entry is returned. Once the index
    /// passes the end, it wraps back to the first entry.
    /// </summary>
    public int getLevelUpLevel()
    {
        int index = levelUpIndex % levelUpList.Count;
        if(index > levelUpList.Count - 1)
        {
            index = levelUpList.Count - 1;
        }
        return ListConvert.intValue(levelUpList, index);
    }
}

/// <summary>
/// Drives an AdFreeUpgradeData counter. Each level-up adds to the count, and when the count reaches
/// the threshold an effect with a chosen effectId turns on until setOverStatus clears it. Every
/// change is saved through mainData.
/// </summary>
public class AdFreeUpgradeUIData
{
    private EducationData _mainData;
    private AdFreeUpgradeData _otherData;
    private bool _isEffect;
    private int _count;
    private int _curCount;


    public void start(AdFreeUpgradeData otherData, EducationData mainData)
    {
        this._otherData = otherData;
        this._mainData = mainData;
        // The threshold is copied once here. Changes to needUpgradeCount after start don't affect
        // this instance until start is called again.
        this._count = _otherData.needUpgradeCount;
        this._curCount = _otherData.upgradeCount;
        this._isEffect = _otherData.isEffect;
    }

    /// <summary>
    /// Ends the active effect and restarts the count from zero, then saves. Unlike the Other
    /// variant, it keeps id and does not advance any level index.
    /// </summary>
    public void setOverStatus()
    {
        _isEffect = false;
        _otherData.isEffect = _isEffect;
        _otherData.upgradeCount = 0;
        _curCount = _otherData.upgradeCount;
        _otherData.effectId = 0;
        _mainData.saveAdFreeUpgrade();
    }

    /// <summary>
    /// Does nothing while an effect is active, so counting only runs between effects. The count is
    /// written back to the data object every time, even when the threshold isn't reached, and is
    /// then saved.
    /// </summary>
    public void setLevelUpCount(int effectId)
    {
        if(_isEffect)
        {
            return;
        }

        _curCount++;

        if (_curCount >= _count)
        {
            _isEffect = true;
            _otherData.isEffect = _isEffect;
        }

        _otherData.upgradeCount = _curCount;

        if(_isEffect)
        {
            // With id 0, the new effectId is one of the two values other than the one passed in,
            // chosen by whether the random number is even. Example: passing 1 gives 3 on an even
            // roll and 2 on an odd roll. An effectId outside 1 to 3 leaves the stored effectId as
            // it was.
            if(_otherData.id == 0)
            {
                int random = IntConvert.toCCRandomIndex(100);
                if (effectId == 1)
                {
                    _otherData.effectId = random % 2 == 0 ? 3 : 2;
                }
                else if(effectId == 3)
                {
                    _otherData.effectId = random % 2 == 0 ? 1 : 2;
                }
                else if(effectId == 2)
                {
                    _otherData.effectId = random % 2 == 0 ? 1 : 3;
                }
            }
            else
            {
                // Any other id has a fixed choice: passing 2 gives 3, and every other value gives
                // 2.
                _otherData.effectId = effectId == 2 ? 3 : 2;
            }
            
        }

        // Saving runs on every counted call, not just when the effect starts, so the progress
        // survives a restart.
        _mainData.saveAdFreeUpgrade();
    }

    /// <summary>
    /// True only while the effect is on, its effectId matches, and the shop handler does not report
    /// ads as removed.
    /// </summary>
    public bool isEffectStatus(int effectId)
    {
        if (!_isEffect)
        {
            return false;
        }
        return _otherData.effectId == effectId && !DataHandler<ShopDataHandler>.Instance.adsRemoved;
    }
}

/// <summary>
/// Drives an AdFreeUpgradeOtherData counter. It works like AdFreeUpgradeUIData, but its threshold
/// is read live from needCount, the effectId is exactly the id passed in, and ending an effect
/// moves levelUpIndex to the next entry of levelUpList.
/// </summary>
public class AdFreeUpgradeOtherUIData
{
    private EducationData _mainData;
    private AdFreeUpgradeOtherData _otherData;
    private bool _isEffect;
    private int _curCount;


    public void start(AdFreeUpgradeOtherData otherData, EducationData mainData)
    {
        this._otherData = otherData;
        this._mainData = mainData;
        this._curCount = _otherData.upgradeCount;
        this._isEffect = _otherData.isEffect;
    }

    public void setOverStatus()
    {
        _isEffect = false;
        _otherData.isEffect = _isEffect;
        _otherData.upgradeCount = 0;
        _curCount = _otherData.upgradeCount;
        _otherData.id = 0;
        // Moving the index on means the next getLevelUpLevel call returns the following entry of
        // levelUpList, wrapping after the last one.
        _otherData.levelUpIndex++;
        _mainData.saveAdFreeUpgrade();
    }

    public void setLevelUpCount(int id)
    {
        if (_isEffect)
        {
            return;
        }

        _curCount++;

        // needCount is evaluated on each call, so a change in user level can raise or lower the
        // threshold partway through a count.
        if (_curCount >= _otherData.needCount)
        {
            _isEffect = true;
            _otherData.isEffect = _isEffect;
        }

        _otherData.upgradeCount = _curCount;

        if (_isEffect)
        {
            // The stored effectId is the caller's id, and isEffectStatus then matches against that
            // same id.
            _otherData.effectId = id;
        }

        _mainData.saveAdFreeUpgrade();
    }

    public bool isEffectStatus(int id)
    {
        if (!_isEffect)
        {
            return false;
        }
        return _otherData.effectId == id;
    }

    public int getLevelUpLevel()
    {
        return _otherData.getLevelUpLevel();
    }
}

/// <summary>
/// Holds the three AdPropConfig entries built from the "output", "humanExplosion" and "spaceSkill"
/// sections of one config dictionary.
/// </summary>
public class AdPropConfigGather
{
    public AdPropConfig outputConfig;
    public AdPropConfig humanExplosionConfig;
    public AdPropConfig spaceSkillConfig;

    public Dictionary<string, object> Config { get; private set; }
    /// <summary>
    /// Each reload creates new AdPropConfig objects instead of updating the old ones, so any
    /// reference held elsewhere keeps the previous values.
    /// </summary>
    public void reloadConfig(Dictionary<string, object> config)
    {
        Config = config;

        Dictionary<string, object> data = DictionaryConvert.dictionaryValue(config, "output");
        outputConfig = new AdPropConfig();
        outputConfig.reloadConfig(data);

        Dictionary<string, object> data2 = DictionaryConvert.dictionaryValue(config, "humanExplosion");
        humanExplosionConfig = new AdPropConfig();
        humanExplosionConfig.reloadConfig(data2);

        Dictionary<string, object> data3 = DictionaryConvert.dictionaryValue(config, "spaceSkill");
        spaceSkillConfig = new AdPropConfig();
        spaceSkillConfig.reloadConfig(data3);
    }
}

/// <summary>
/// Keeps the raw config along with its duration and extra values, which default to 0 when missing.
/// </summary>
public class AdPropExtend
{
    public float duration;
    public float extra;
    public Dictionary<string, object> config;
    public void reloadConfig(Dictionary<string, object> config)
    {
        this.config = config;
        duration = DictionaryConvert.floatValue(config, "duration", 0);
        extra = DictionaryConvert.floatValue(config, "extra", 0);
    }
}

/// <summary>
/// Cycles ad props through Check, Prepare, StayPrepare, Stay and Over, then returns to Check with
/// the next config in the list. updateAdProp adds elapsed time to _currentAdPropDelay and compares
/// it with _adPropDelay for the current state. Entering a state goes through the adPropStatus
/// setter, which resets the timer and sets the delay. The prepareAppearAdProp and
/// disappearAdPropEvent events tell listeners when a prop is shown and when it is hidden.
/// </summary>
public class AdPropUIData
{
    private float _currentAdPropDelay;
    private float _adPropDelay;
    private double _adPropTargetTime;
    private int _adPropIndex;
    private List<AdPropConfig> _adPropConfigs = new List<AdPropConfig>();
    private bool _adPropTest;
    public bool unlock;
    public bool firstUnlock;
    public EducationData mainData { get; private set; }
    private AdPropConfig _currentAdPropConfig;
    public AdPropConfig adPropConfig { get { return _currentAdPropConfig; } }

    private AdPropUIStatus _adPropStatus;
    /// <summary>
    /// All state changes go through this setter, which is why every branch can rely on
    /// _currentAdPropDelay being zero on entry.
    /// </summary>
    private AdPropUIStatus adPropStatus
    {
        get
        {
            return _adPropStatus;
        }
        set
        {
            AdPropUIStatus old = _adPropStatus;
            _adPropStatus = value;
            _currentAdPropDelay = 0;
            if (_adPropStatus == AdPropUIStatus.Check)
            {
                _adPropDelay = 0.1f;
                // The config is chosen only on entry to Check. It stays fixed through Prepare,
                // Stay and Over, even though Over has already advanced _adPropIndex.
                _currentAdPropConfig = ListConvert.objectValue(_adPropConfigs, _adPropIndex);
            }
            else if (_adPropStatus == AdPropUIStatus.Prepare)
            {
                _adPropDelay = 0.1f;
                
                // The wait until showing is measured in NTP time rather than in summed frame time.
                // Test mode shortens it to 4 seconds. When interval is 0 or less, the previous
                // target time is kept.
                if (_currentAdPropConfig.interval > 0)
                {
                    _adPropTargetTime = NTPManager.Instance.doubleTime + (_adPropTest ? 4f : _currentAdPropConfig.interval);
                }

                // The first prepare after unlocking sets the target to 0, so the prop shows on the
                // next Prepare check with no wait.
                if(firstUnlock)
                {
                    firstUnlock = false;
                    _adPropTargetTime = 0;
                }
            }
            else if (_adPropStatus == AdPropUIStatus.StayPrepare)
            {
                // StayPrepare passes straight through to Stay before the event is raised. As a
                // result, listeners see the Stay state and the stay timer already running.
                adPropStatus = AdPropUIStatus.Stay;
                prepareAppearAdProp(_currentAdPropConfig);
            }
            else if (_adPropStatus == AdPropUIStatus.Stay)
            {
                // A stayTime of -1 or less stands for a stay with no time limit. updateAdProp
                // skips the timeout check in that case, so only setAdPropOverStatus can end it.
                _adPropDelay = _currentAdPropConfig.stayTime;
            }
            else if (_adPropStatus == AdPropUIStatus.Over)
            {
                _adPropDelay = 0;
                // The index moves on here, before the next Check, and wraps to 0 after the last
                // config, so the list repeats.
                _adPropIndex++;
                if (_adPropIndex >= _adPropConfigs.Count)
                {
                    _adPropIndex = 0;
                }

                AdPropConfig old_config = _currentAdPropConfig;
                // The hide event fires only when leaving a prop that was actually shown. Skipping
                // a prop straight from Check to Over raises nothing.
                if (old == AdPropUIStatus.Stay)
                {
                    disappearAdPropEvent(old_config);
                }
            }
        }
    }
    /// <summary>
    /// Gives the seconds left in the current stay, or 0 outside Stay. The value can go negative if
    /// an update overshoots, which stayDelayValue clamps.
    /// </summary>
    public float gourmetStayDelay
    {
        get
        {
            if (_adPropStatus != AdPropUIStatus.Stay)
            {
                return 0;
            }

            return _adPropDelay - _currentAdPropDelay;
        }
    }
    public float stayDelayValue
    {
        get
        {
            if (_adPropStatus == AdPropUIStatus.Stay)
            {
                // A stay with no time limit always reports a full bar.
                if(_currentAdPropConfig.stayTime <= -1)
                {
                    return 100;
                }
                float delay = gourmetStayDelay;
                if (delay < 0)
                {
                    delay = 0;
                }
                // The remaining stay as a percentage. Example: stayTime 10 with 4 seconds elapsed
                // gives (6 / 10) * 100 = 60.
                return (delay / _adPropDelay) * 100;
            }
            return 0;
        }
    }

    public event OnPrepareAppearAdProp prepareAppearAdProp;

    /// <summary>
    /// Both overloads reset to the first config and enter Check, so any prop currently running is
    /// dropped without raising the hide event.
    /// </summary>
    public void startAdProp(AdPropConfig config,EducationData mainData)
    {
        _adPropIndex = 0;
        _adPropConfigs.Clear();
        this.mainData = mainData;
        _adPropConfigs.Add(config);
        adPropStatus = AdPropUIStatus.Check;
    }

    public void startAdProp(List<AdPropConfig> configs, EducationData mainData)
    {
        _adPropIndex = 0;
        _adPropConfigs.Clear();
        this.mainData = mainData;

        _adPropConfigs.AddRange(configs);

        adPropStatus = AdPropUIStatus.Check;
    }

    /// <summary>
    /// The caller must call this every frame with the elapsed seconds. The timer keeps growing in
    /// every state, including while locked in Check, so after unlocking the move out of Check
    /// happens on the next call.
    /// </summary>
    public void updateAdProp(float dt)
    {
        _currentAdPropDelay = _currentAdPropDelay + dt;
        if (_adPropStatus == AdPropUIStatus.Check)
        {
            if (_currentAdPropDelay >= _adPropDelay)
            {
                // While locked, the machine stays in Check and nothing appears.
                if (!unlock)
                {
                    return;
                }
                // Configs with id 4 or 3 are shown only when the matching multiple on mainData has
                // expired. Otherwise they go straight to Over, which skips them and moves on to
                // the next config.
                if (_currentAdPropConfig.id == 4)
                {
                    if(mainData.multipleSpaceSkillData.isExpired)
                    {
                        adPropStatus = AdPropUIStatus.Prepare;
                    }
                    else
                    {
                        adPropStatus = AdPropUIStatus.Over;
                    }
                    
                    _currentAdPropDelay = 0;
                }
                else if (_currentAdPropConfig.id == 3)
                {
                    if(mainData.multipleHumanExplosionData.isExpired)
                    {
                        adPropStatus = AdPropUIStatus.Prepare;
                    }
                    else
                    {
                        adPropStatus = AdPropUIStatus.Over;
                    }
                    
                    _currentAdPropDelay = 0;
                }
                else
                {
                    adPropStatus = AdPropUIStatus.Prepare;
                }
            }
        }
        else if(_adPropStatus == AdPropUIStatus.Prepare)
        {
            if (_currentAdPropDelay >= _adPropDelay)
            {
                // Polls every 0.1 seconds. When the target time hasn't been reached, the timer is
                // reset, so the check repeats at the next 0.1-second step.
                if (NTPManager.Instance.doubleTime >= _adPropTargetTime)
                {
                    adPropStatus = AdPropUIStatus.StayPrepare;
                }
                else
                {
                    _currentAdPropDelay = 0;
                }
            }
        }
        else if(_adPropStatus == AdPropUIStatus.Stay)
        {
            // A stay with no time limit never times out here.
            if(_currentAdPropConfig.stayTime <= -1)
            {
                return;
            }

            if (_currentAdPropDelay >= _adPropDelay)
            {
                adPropStatus = AdPropUIStatus.Over;
            }
        }
        else if(_adPropStatus == AdPropUIStatus.Over)
        {
            // Over uses a delay of 0, so the next update always returns to Check.
            if (_currentAdPropDelay >= _adPropDelay)
            {
                adPropStatus = AdPropUIStatus.Check;
            }
        }
    }

    /// <summary>
    /// Ends a shown prop early and raises the hide event. It has no effect in Check, Prepare or
    /// Over.
    /// </summary>
    public void setAdPropOverStatus()
    {
        if(_adPropStatus == AdPropUIStatus.StayPrepare || _adPropStatus == AdPropUIStatus.Stay)
        {
            adPropStatus = AdPropUIStatus.Over;
        }
    }

    /// <summary>
    /// Turns on test mode for every later Prepare, since this class never clears the flag. If a
    /// Prepare is already waiting, its target is cut to 4 seconds from now.
    /// </summary>
    public void testAdProp()
    {
        _adPropTest = true;
        if(_adPropStatus == AdPropUIStatus.Prepare)
        {
            _adPropTargetTime = NTPManager.Instance.doubleTime + 4;
        }
        
    }

    public event OnDisappearAdPropUIData disappearAdPropEvent;
}

/// <summary>
/// Reads the tap-house tuning: a list of seconds added per tap step, a cap on the stored time, an
/// interval and a gem value.
/// </summary>
public class AdTapHouseConfig
{
    public List<double> time { get; private set; }
    public double max { get; private set; }
    public float interval { get; private set; }
    public double gem { get; private set; }
    /// <summary>
    /// Leaves time null, so nextTime and updateCount need the dictionary constructor to have been
    /// used.
    /// </summary>
    public AdTapHouseConfig()
    {

    }
    public AdTapHouseConfig(Dictionary<string, object> parameters)
    {
        time = new List<double>();
        List<object> ts = DictionaryConvert.listValue(parameters, "time");
        foreach (object item in ts)
        {
            time.Add(ObjectConvert.toDouble(item, 0));
        }
        max = DictionaryConvert.doubleValue(parameters, "max", 0);
        interval = DictionaryConvert.floatValue(parameters, "interval", 0);
        gem = DictionaryConvert.doubleValue(parameters, "gem", 0);
    }
}
/// <summary>
/// Counts tap-house ad uses and stores the earned time in a ResourceMultipleData timer. Each use
/// adds the time for the current step, capped at config.max.
/// </summary>
public class AdTapHouseData:UnitSimpleData<AdTapHouseConfig>
{
    public int count { get; private set; }

    public double expiredTime;

    public ResourceMultipleData multipleData { get; private set; }

    public double percent
    {
        get
        {
            // Fill ratio of the timer against the cap, held at no more than 1. Example: 90 seconds
            // left with max 120 gives 0.75.
            return Mathd.Min(multipleData.remainTime / config.max, 1);
        }
    }

    public double nextPercent
    {
        get
        {
            // The fill ratio after one more use, also capped at 1. It is the same sum that
            // updateCount will store.
            return Mathd.Min((nextTime + multipleData.remainTime) / config.max, 1);
        }
    }

    public double nextTime
    {
        get
        {
            // Steps past the end of the list reuse the last entry. Example: time [30, 60, 120]
            // with count 5 gives index min(2, 5) = 2, which is 120.
            return config.time[Mathf.Min(config.time.Count - 1, count)];
        }
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        count = DictionaryConvert.intValue(parameters, "count", 0);
        expiredTime = DictionaryConvert.doubleValue(parameters, "expiredTime", 0);
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        count = 0;
        expiredTime = 0;
    }

    protected override void updateValue()
    {
        base.updateValue();
        // A new timer is created each time this runs, so any remaining time on the previous
        // instance is not carried over.
        multipleData = new ResourceMultipleData()
        {
            module = "adTapHouse"
        };
    }

    /// <summary>
    /// Adds the current step's time and caps the total at max. Example: 100 seconds left plus 60,
    /// with max 150, stores 150. Passing false grants the time without moving to the next step.
    /// </summary>
    public void updateCount(bool update = true)
    {
        double time = config.time[Mathf.Min(config.time.Count - 1, count)];
        multipleData.setRemainTime(Mathd.Min(multipleData.remainTime + time, config.max));
        if(update)
        {
            count++;
        }
    }

    public override Dictionary<string, object> toCacheData()
    {
        // Only count and expiredTime are written into cacheData here. The timer's remaining time
        // is not part of this data.
        cacheData["count"] = count;
        cacheData["expiredTime"] = expiredTime;
        return base.toCacheData();
    }
}

/// <summary>
/// Index keys for the two disaster ad kinds. Max is their count and serves as the loop bound.
/// </summary>
public class DisasterAdType
{
    public const int Speedup = 0;
    public const int Skill = 1;
    public const int Max = 2;
}

public class DisasterAdBaseConfig
{
    public float duration { get; private set; }
    public float rate { get; private set; }
    public float interval { get; private set; }
    public double gem { get; private set; }
    public DisasterAdBaseConfig(Dictionary<string, object> parameters)
    {
        duration = DictionaryConvert.floatValue(parameters, "duration", 0);
        rate = DictionaryConvert.floatValue(parameters, "rate", 0);
        interval = DictionaryConvert.floatValue(parameters, "interval", 0);
        gem = DictionaryConvert.doubleValue(parameters, "gem", 0);
    }
}



public class DisasterAdConfig
{
    public Dictionary<int, DisasterAdBaseConfig> cons { get; private set; }
    public int unlockLevel { get; private set; }
    public DisasterAdConfig()
    {

    }
    public DisasterAdConfig(Dictionary<string, object> parameters)
    {
        cons = new Dictionary<int, DisasterAdBaseConfig>
        {
            {
                DisasterAdType.Speedup,
                new DisasterAdBaseConfig(DictionaryConvert.dictionaryValue(parameters, "speedup"))
            },
            {
                DisasterAdType.Skill,
                new DisasterAdBaseConfig(DictionaryConvert.dictionaryValue(parameters, "skill"))
            }
        };
        // An ad is available only once the summed upgrade levels checked in needShowAd reach this
        // value, which is 5 when it is missing.
        unlockLevel = DictionaryConvert.intValue(parameters, "unlockLevel", 5);
    }
}

public class DisasterSkillValueConfig : UnitValueConfig
{
    public int id { get; private set; }
    public float moveRate { get; private set; }
    public int count { get; private set; }
    public float interval { get; private set; }
    public float holdInterval { get; private set; }
    public float speed { get; private set; }
    public float duration { get; private set; }
    public float value1 { get; private set; }

    public override void initialize(Dictionary<string, object> parameters, int costType = 1, int effectType = 3)
    {
        base.initialize(parameters, costType, effectType);
        id = DictionaryConvert.intValue(parameters, "id", 0);
        // A missing moveRate defaults to 1 and a missing duration to 2 seconds. The other values
        // default to 0.
        moveRate = DictionaryConvert.floatValue(parameters, "moveRate", 1);
        count = DictionaryConvert.intValue(parameters, "count", 0);
        interval = DictionaryConvert.floatValue(parameters, "interval", 0);
        holdInterval = DictionaryConvert.floatValue(parameters, "holdInterval", 0);
        speed = DictionaryConvert.floatValue(parameters, "speed", 0f);
        duration = DictionaryConvert.floatValue(parameters, "duration", 2f);
        value1 = DictionaryConvert.floatValue(parameters, "value1", 0);
    }
}

public class DisasterConfig : UnitConfig
{
    /// <summary>
    /// The four upgradeable value keys. The DisasterData accessors look up values and config.values
    /// by these exact strings.
    /// </summary>
    public static UnitValueType[] Types = new UnitValueType[]
    {
        new UnitValueType("count", UnitCalculate.CostIgnoreBuy, UnitCalculate.EffectAddMultiply, "UnitValueConfig"),
        new UnitValueType("speed", UnitCalculate.CostIgnoreBuy, UnitCalculate.EffectAddMultiply, "UnitValueConfig"),
        new UnitValueType("skill", UnitCalculate.CostIgnoreBuy, UnitCalculate.EffectMultiplyPow, "DisasterSkillValueConfig"),
        new UnitValueType("output", UnitCalculate.CostIgnoreBuy, UnitCalculate.EffectAddMultiply, "UnitValueConfig"),
    };

    public override UnitValueType[] types
    {
        get { return Types; }
    }

    public bool contactHouse { get; private set; }
    public List<float> outputAddition { get; private set; }

    public DisasterAdConfig ad { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        contactHouse = DictionaryConvert.boolValue(parameters, "contactHouse", false);
        outputAddition = new List<float>();
        List<object> outputAdditionList = DictionaryConvert.listValue(parameters, "outputAddition");
        // A missing list leaves outputAddition empty, and getOutputAddition then returns 1 for any
        // count.
        if (outputAdditionList != null)
        {
            foreach (var item in outputAdditionList)
            {
                outputAddition.Add(ObjectConvert.toFloat(item, 0f));
            }
        }

        ad = new DisasterAdConfig(DictionaryConvert.dictionaryValue(parameters, "ad"));
    }
}

/// <summary>
/// Switches the offered ad between Speedup and Skill on a timer, using the current type's interval.
/// Playing an ad adds that type's duration to its ResourceMultipleData. DisasterData owns an
/// instance and forwards update to it.
/// </summary>
public class DisasterAdData : UnitSimpleData<DisasterAdConfig>
{
    public int type { get; private set; }
    private int _index;
    private float _currentInterval;
    private float _interval;
    public bool typeChanged;
    public bool hasTrigger;
    public Dictionary<int, double> expiredTimes;

    public Dictionary<int, ResourceMultipleData> multipleDatas;
    public ResourceMultipleData speedupMultipleData
    {
        get
        {
            return multipleDatas[DisasterAdType.Speedup];
        }
    }
    public ResourceMultipleData skillMultipleData
    {
        get
        {
            return multipleDatas[DisasterAdType.Skill];
        }
    }

    public ResourceMultipleData multipleData
    {
        get
        {
            // Follows the current type, so after a switch this returns the other type's timer.
            return multipleDatas[type];
        }
    }
    public double gem
    {
        get
        {
            return config.cons[type].gem;
        }
    }
    public float duration
    {
        get
        {
            return config.cons[type].duration;
        }
    }

    public DisasterAdData()
    {
        expiredTimes = new Dictionary<int, double>();
        multipleDatas = new Dictionary<int, ResourceMultipleData>();
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        Dictionary<string, object> times = DictionaryConvert.dictionaryValue(parameters, "expiredTimes");
        if (times != null)
        {
            foreach (var item in times)
            {
                expiredTimes[ObjectConvert.toInt(item.Key, 0)] = ObjectConvert.toDouble(item.Value, 0);
            }
        }
    }

    protected override void updateValue()
    {
        base.updateValue();
        // Only a save with no expiredTimes gets zero defaults. A saved map is kept as loaded.
        if(expiredTimes.Count == 0)
        {
            for (int i = 0; i < DisasterAdType.Max; i++)
            {
                expiredTimes[i] = 0;
            }
        }
        
        for (int i = 0; i < DisasterAdType.Max; i++)
        {
            // The timers are rebuilt here with no remaining time. The saved expiredTimes are kept
            // separately and are not applied to them in this class.
            multipleDatas[i] = new ResourceMultipleData()
            {
                module = "disaster",
                type = i,
            };
        }

        // Passing false recomputes the type from _index without advancing it. _index is not
        // written by toCacheData, so a new instance starts at Speedup.
        changeType(false);

        needUpdate = true;
    }

    public override Dictionary<string, object> toCacheData()
    {
        // Keys are written as strings and parsed back to ints in reloadDataByData.
        Dictionary<string, object> times = new Dictionary<string, object>();
        foreach (var item in expiredTimes)
        {
            times[item.Key.ToString()] = item.Value;
            Debug.Log("DisasterAdData.toCacheData," + item.Key + ", " + item.Value);
        }

        cacheData["expiredTimes"] = times;

        return base.toCacheData();
    }

    public bool needUpdate;
    /// <summary>
    /// Does nothing until needUpdate is set, which updateValue does. When the current type's
    /// interval runs out, it switches type and starts the timer again.
    /// </summary>
    public void update(float dt)
    {
        if(!needUpdate)
        {
            return;
        }
        _currentInterval += dt;
        if (_currentInterval >= _interval)
        {
            _currentInterval = 0;
            changeType(true);
        }
    }

    public void changeType(bool update = true)
    {
        if(update)
        {
            _index++;
            typeChanged = true;
        }

        // _index alternates between the two types: 0 gives Speedup, 1 gives Skill, 2 gives Speedup
        // again.
        type = _index % 2;


        _currentInterval = 0;
        _interval = config.cons[type].interval;
        // Each switch clears hasTrigger, so a new ad can be played for the new type.
        hasTrigger = false;
    }

    /// <summary>
    /// Adds the current type's duration to its timer rather than setting it, so remaining time
    /// builds up. It also marks the ad as used for this window.
    /// </summary>
    public void trigger()
    {
        float duration = config.cons[type].duration;
        multipleDatas[type].addRemainTime(duration);
        hasTrigger = true;
        typeChanged = true;
    }

    public void updateExpiredTime(int type, double time)
    {
        expiredTimes[type] = time;
    }
}

/// <summary>
/// Upgradeable disaster stats (count, speed, skill and output), read from the unit value data,
/// together with the rotating ad in DisasterAdData. outputAddition is cached and recalculated when
/// the count level changes.
/// </summary>
public class DisasterData : UnitData<DisasterConfig>
{
    public override UnitValueType[] types
    {
        get
        {
            return DisasterConfig.Types;
        }
    }

    public override string objectTypeKey
    {
        get
        {
            return "disaster";
        }
    }

    public UnitValueConfig countConfig
    {
        get
        {
            return config.values["count"];
        }
    }
    public UnitValueConfig speedConfig
    {
        get
        {
            return config.values["speed"];
        }
    }
    public DisasterSkillValueConfig skillConfig
    {
        get
        {
            return (DisasterSkillValueConfig)config.values["skill"];
        }
    }
    public UnitValueConfig outputConfig
    {
        get
        {
            return config.values["output"];
        }
    }

    public UnitValueData countData
    {
        get
        {
            return values["count"];
        }
    }
    public UnitValueData speedData
    {
        get
        {
            return values["speed"];
        }
    }
    public UnitValueData skillData
    {
        get
        {
            return values["skill"];
        }
    }
    public UnitValueData outputData
    {
        get
        {
            return values["output"];
        }
    }

    public bool isEventTask;

    public int count
    {
        get
        {
            // The effect values are cast from the unit value data. For count, the cast to int
            // drops any fraction.
            return (int)countData.effect;
        }
    }
    public float speed
    {
        get
        {
            return (float)speedData.effect;
        }
    }
    public float skillTriggerInterval
    {
        get
        {
            return (float)skillData.effect;
        }
    }
    public float output
    {
        get
        {
            return (float)outputData.effect;
        }
    }

    public bool isCountMaxLevel
    {
        get
        {
            return countData.isMaxLevel;
        }
    }
    public bool isSpeedMaxLevel
    {
        get
        {
            return speedData.isMaxLevel;
        }
    }
    public bool isSkillMaxLevel
    {
        get
        {
            return skillData.isMaxLevel;
        }
    }
    public bool isOutputMaxLevel
    {
        get
        {
            return outputData.isMaxLevel;
        }
    }

    public float outputAddition { get; private set; }

    public DisasterAdData ad { get; private set; }

    /// <summary>
    /// The ad gets a new DisasterAdData on each reload, built from the saved "ad" section or from
    /// config alone.
    /// </summary>
    public override void reloadDataOverByData(Dictionary<string, object> parameters)
    {
        base.reloadDataOverByData(parameters);
        ad = new DisasterAdData();
        ad.reloadData(DictionaryConvert.dictionaryValue(parameters, "ad"), config.ad);
    }

    public override void reloadDataOverByConfig()
    {
        base.reloadDataOverByConfig();
        ad = new DisasterAdData();
        ad.reloadByConfig(config.ad);
    }

    public MultiplyObjectByFloat speedMulObj { get; private set; }
    public MultiplyObjectByFloat stiMulObj { get; private set; }

    protected override void updateValue()
    {
        base.updateValue();
        speedMulObj = new MultiplyObjectByFloat(1, UnitCalculate.Mul);
        stiMulObj = new MultiplyObjectByFloat(1, UnitCalculate.Mul);
        updateOutputAddition();
    }

    /// <summary>
    /// Only the count upgrade changes outputAddition, because that value depends on count alone.
    /// </summary>
    public override void upgradeLevel(string key, int level = 1)
    {
        base.upgradeLevel(key, level);
        if(key == "count")
        {
            updateOutputAddition();
        }
    }

    public void updateOutputAddition()
    {
        outputAddition = getOutputAddition(count);
    }

    /// <summary>
    /// Multiplies one factor per count step, reusing the last factor once the list runs out.
    /// Example: list [1.1, 1.2] with cnt 3 gives 1.1 * 1.2 * 1.2 = 1.584. cnt 0 or an empty list
    /// gives 1.
    /// </summary>
    public float getOutputAddition(int cnt)
    {
        float addition = 1;
        DisasterConfig config = this.config;
        if (config.outputAddition.Count > 0)
        {
            for (int i = 0; i < cnt; i++)
            {
                addition *= config.outputAddition[Mathf.Min(i, config.outputAddition.Count - 1)];
            }
        }

        return addition;
    }

    /// <summary>
    /// The factor gained from one more count. Example: with list [1.1, 1.2] and count 2, 1.584 /
    /// 1.32 = 1.2.
    /// </summary>
    public float getNextOutputAddition()
    {
        return getOutputAddition(count + 1) / outputAddition;
    }

    public bool needShowAd
    {
        get
        {
            // Speed, skill and output levels are summed, minus 3, and compared with unlockLevel.
            // Example: levels 3, 4 and 4 give 8, which meets the default of 5. The count level is
            // not included.
            if(speedData.level + skillData.level + outputData.level - 3 < ad.config.unlockLevel)
            {
                return false;
            }

            // Hidden once the ad for this window was used and its boost has run out. The next type
            // switch clears hasTrigger and shows it again.
            if (ad.hasTrigger && ad.multipleData.isExpired)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// One play per type window, because trigger sets hasTrigger and only changeType clears it.
    /// </summary>
    public bool canPlayAd
    {
        get
        {
            return !ad.hasTrigger;
        }
    }

    public void update(float dt)
    {
        ad.update(dt);
    }

    /// <summary>
    /// The ad's own cache, including expiredTimes, is stored under "ad" so reloadDataOverByData can
    /// read it back.
    /// </summary>
    public override Dictionary<string, object> toCacheData()
    {
        cacheData["ad"] = ad.toCacheData();
        return base.toCacheData();
    }
}

public class DisasterUIData
{
    EducationData mainData;
    public DisasterData data;
    int id;
    public string idString;
    public string name;
    public string desc;
    public ObjectConfig objectConfig;
    public DisasterUIData(DisasterData data, EducationData mainData)
    {
        this.mainData = mainData;
        this.data = data;

        this.id = data.id;
        this.idString = id.ToString();
        // The object config is looked up by "disaster" plus the numeric id. Title and description
        // are localized once here and are not refreshed later.
        objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("disaster" + id);
        name = Common.LocalizedStringForKey(objectConfig.Title, true);
        desc = Common.LocalizedStringForKey(objectConfig.Desc, true);
    }
}

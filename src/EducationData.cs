/*
 * Holds the running state of one game session: resources, ad-driven multipliers, disasters,
 * houses, humans, the current event (world), offline income, rewards and user level. Its lifecycle
 * is preload (sets up each module in a fixed order), then preloadOver, then update and lateUpdate
 * every frame, then stop (unsubscribes and tears down). Saving is batched: module methods mark a
 * module name with addCacheData, and lateUpdateCacheData writes each marked module once per frame
 * through ModuleManager; resource ids are queued the same way and sent through changeResourceEvent
 * during updateResource. Timed buffs are ResourceMultipleData objects registered in
 * resourceMultipleDatas, ticked each frame. Their expire callbacks write expiry times back to the
 * owning data handler and set or reset multiplier entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using GameLib.NotificationCenter;
using GameSDK;
using UnityEngine;

/// <summary>
/// 教育类游戏数据
/// </summary>
public class EducationData
{
    #region 数据初始化
    /// <summary>
    /// UI root node. refreshFacebookMultiply, unlockSystem("eventRebirth") and updateLevelByAuto
    /// dereference it without a null check, so it must be assigned before those paths run; stop()
    /// sets it back to null.
    /// </summary>
    public EducationUI.EducationNode mainNode;

    // 缓存数据减少write
    private Dictionary<string, int> _saveCacheCounts;

    /// <summary>
    /// Subscribers are attached from outside. stop() drops most of these by assigning null, and
    /// most raise sites check for null before invoking.
    /// </summary>
    public event OnChangeResource changeResourceEvent;
    public event OnChangeUserData changeUserDataEvent;
    public event OnChangeLevel changeLevelEvent;
    public event OnExpireChange expireChangeEvent;
    public event OnExpireOver expireOverEvent;
    public event OnUpgradeDisaster upgradeDisasterCountEvent;
    public event OnUpgradeDisaster upgradeDisasterSpeedEvent;
    public event OnUpgradeDisaster upgradeDisasterSkillEvent;
    public event OnUpgradeDisaster upgradeDisasterOutputEvent;
    public event OnUpgradeDisaster updateDisasterAdEvent;
    public event OnUpgradeDisaster updateDisasterBuffEvent;
    public event OnUpgradeHumanSpeed upgradeHumanSpeedEvent;
    public event OnExpChange expChangeEvent;
    public event OnPrepareAppearAdProp prepareAppearAdProp;
    public event OnDisappearAdProp disappearAdProp;
    public event OnMultipleOutput multipleOutputEvent;
    public event OnTriggerSpaceSkill triggerSpaceSkillEvent;
    public event OnStopSpaceSkill stopSpaceSkillEvent;
    public event OnTaskAction completeTaskEvent;
    public event OnTaskAction startTaskEvent;
    public event OnTaskAction stopTaskEvent;
    public event OnHouseAction unlockingHouseEvent;
    public event OnHouseAction unlockHouseEvent;
    public event OnCustomAction unlockAdTapHouseAction;
    public event OnCustomAction unlockAdDisasterAction;

    /// <summary>
    /// The call order matters. Event data comes first because later steps read currentEventData.
    /// The multiplier list must exist before any step that registers into it. The resource multiply
    /// objects are created before startEvent writes into them.
    /// </summary>
    public void preload()
    {
        // Created before any start step because preloadEvent already calls addCacheData through
        // saveEvent.
        _saveCacheCounts = new Dictionary<string, int>();

        Global.Instance.OnFocus += OnApplicationFocus;
        Global.Instance.OnPause += OnApplicationPause;

        // Sets currentEventData, which startResource (config.Extra), startEvent and the offline
        // code read without null checks.
        preloadEvent();

        // Creates resourceMultipleDatas. startResource, startEvent (event task), startDisaster and
        // startAdTapHouse all add to it, so it must come before them.
        startResourceMultiple();
        
        startUser();
        // Creates outputMultipleObject and speedMultipleObject. startEvent writes the
        // "eventRebirth" entry into the output object just after this.
        startResource();
        startEvent();
        startFaceBook();

        startHuman();
        // Creates disasterSTIMulObj, which handleEventTaskExpire writes into, and registers every
        // disaster ad multiplier.
        startDisaster();
        startHouse();

        startFreeUpgrade();
        // Recomputes multipleOutput and multipleSpeed once all multiplier sources are restored, so
        // the values are right before the first frame.
        startResourceOver();
        startAdProp();
        startOffline();
        startAdTapHouse();
        
        // When an ad finishes, paused human-explosion and space-skill timers are resumed whatever
        // the ad result was.
        SingletonData<AdsManager>.Instance.playAdEndResultEvent += playAdEndResultEvent;

        // 解锁系统事件
        NotificationCenter.Default.Register("UnlockSystem", this, (msg) =>
        {
            // The message Source becomes the module name. UserInfo is cast with "as", so a payload
            // of another type reaches unlockSystem as null.
            unlockSystem(ObjectConvert.toString(msg.Source, null), msg.UserInfo as UnlockSystemData);
        });

    }
    
    /// <summary>
    /// Runs after preload. Every registered multiplier gets preloadOver, then unlocked systems are
    /// checked against the current user level.
    /// </summary>
    public void preloadOver(bool firstLogin)
    {
        preloadResourceMultipleOver();
        
        DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByLevel(userData.userLevel);
    }

    /// <summary>
    /// Multiplier timers advance first, then updateResource rebuilds the combined multipliers and
    /// sends queued resource events. Ad props, event task and disasters are updated after that.
    /// </summary>
    public void update(float dt)
    {
        updateResourceMultiple(dt);
        
        updateResource(dt);
        updateHuman(dt);
        updateAdProp(dt);
        updateEvent(dt);
        updateDisaster(dt);
    }

    /// <summary>
    /// Flushing in the late pass means any number of addCacheData calls made during one frame
    /// produce one SaveCacheData per module.
    /// </summary>
    public void lateUpdate(float dt)
    {
        lateUpdateCacheData(dt);
    }

    /// <summary>
    /// Undoes preload. Event subscribers are cleared before the module stop steps, and the focus,
    /// pause and "UnlockSystem" registrations are removed at the end.
    /// </summary>
    public void stop()
    {
        unlockAdDisasterAction = null;
        unlockAdTapHouseAction = null;
        
        upgradeHumanSpeedEvent = null;
        upgradeDisasterCountEvent = null;
        upgradeDisasterSpeedEvent = null;
        upgradeDisasterSkillEvent = null;
        upgradeDisasterOutputEvent = null;
        updateDisasterAdEvent = null;

        changeResourceEvent = null;
        changeUserDataEvent = null;
        changeLevelEvent = null;
        expireChangeEvent = null;
        expireOverEvent = null;

        expChangeEvent = null;
        prepareAppearAdProp = null;
        disappearAdProp = null;

        multipleOutputEvent = null;
        triggerSpaceSkillEvent = null;
        stopSpaceSkillEvent = null;

        completeTaskEvent = null;
        startTaskEvent = null;
        stopTaskEvent = null;

        unlockingHouseEvent = null;
        unlockHouseEvent = null;

        // Removes the same handler that preload added, so a later preload does not attach it
        // twice.
        SingletonData<AdsManager>.Instance.playAdEndResultEvent -= playAdEndResultEvent;

        mainNode = null;
        
        stopHouse();
        stopDisaster();
        stopHuman();
        stopFaceBook();
        stopUser();

        stopFreeUpgrade();
        stopAdProp();
        stopEvent();

        stopAdTapHouse();

        // Sets resourceMultipleDatas to null, so update must not be called again until preload
        // rebuilds it.
        stopResourceMultiple();
        
        Global.Instance.OnFocus -= OnApplicationFocus;
        Global.Instance.OnPause -= OnApplicationPause;

        NotificationCenter.Default.RemoveRegister("UnlockSystem", this);
    }
    
    /// <summary>
    /// A focus change makes every registered multiplier refresh its expiry time. Gaining focus
    /// checks pending popups such as the offline reward. Losing focus flushes pending saves and
    /// schedules a login notification when notifications are allowed.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log("OnApplicationFocus:" + focusStatus);
        
        refreshResourceMultipleExpireTime(focusStatus);

        if (focusStatus)
        {
            checkPopup();    
        }
        else
        {
            // Writes pending module saves now instead of waiting for the next lateUpdate.
            lateUpdateCacheData(0);
        }

        if (focusStatus == false)
        {
            if (SingletonData<NotificationManager>.Instance.GetNotificationsAllowed())
            {
                SingletonData<NotificationManager>.Instance.ScheduleLogin();
            }
        }
    }
    
    private void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause:" + pauseStatus);
        // Pausing only freezes and restores the human-explosion and space-skill timers; other
        // multipliers are not touched here.
        pauseMultipleTime(pauseStatus);
    }
    
    private void playAdEndResultEvent(bool result)
    {
        pauseMultipleTime(false);
    }

    /// <summary>
    /// On pause, the remaining time of the two timers is copied into pauseTime. On resume it is
    /// written back with setRemainTime and pauseTime is zeroed. Example: 12 left at pause gives
    /// pauseTime 12; resume calls setRemainTime(12) and sets pauseTime to 0. A second resume, or a
    /// resume with no earlier pause, finds pauseTime 0 and changes nothing.
    /// </summary>
    public void pauseMultipleTime(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Only positive remaining time is stored, so an already finished timer is not brought
            // back on resume.
            if (multipleHumanExplosionData != null && multipleHumanExplosionData.remainTime > 0)
            {
                multipleHumanExplosionData.pauseTime = multipleHumanExplosionData.remainTime;
            }
            
            if (multipleSpaceSkillData != null && multipleSpaceSkillData.remainTime > 0)
            {
                multipleSpaceSkillData.pauseTime = multipleSpaceSkillData.remainTime;
            }
        }
        else
        {
            if (multipleHumanExplosionData != null && multipleHumanExplosionData.pauseTime > 0)
            {
                multipleHumanExplosionData.setRemainTime(multipleHumanExplosionData.pauseTime);
                multipleHumanExplosionData.pauseTime = 0;
            }
            
            if (multipleSpaceSkillData != null && multipleSpaceSkillData.pauseTime > 0)
            {
                multipleSpaceSkillData.setRemainTime(multipleSpaceSkillData.pauseTime);
                multipleSpaceSkillData.pauseTime = 0;
            }
        }
    }

    /// <summary>
    /// The dictionary is used as a set of module names. Each marked module is saved exactly once
    /// per flush, however many times it was marked.
    /// </summary>
    private void lateUpdateCacheData(float dt)
    {
        if (_saveCacheCounts.Count == 0)
        {
            return;
        }
        
        foreach (var kv in _saveCacheCounts)
        {
            // Module names come from the addCacheData calls. A name missing from moduleDatas makes
            // the indexer throw KeyNotFoundException.
            ConfigHandler<ModuleManager>.Instance.moduleDatas[kv.Key].SaveCacheData();
        }
        
        // Cleared only after the loop, since changing a Dictionary while enumerating it throws.
        _saveCacheCounts.Clear();
    }
    
    private void addCacheData(string module)
    {
        // The stored value is not read. Writing by key makes repeated marks of one module collapse
        // into one entry.
        _saveCacheCounts[module] = 1;
    }
    
    /// <summary>
    /// Saves every module registered in ModuleManager, marked or not, and then drops the pending
    /// marks.
    /// </summary>
    private void saveCacheData()
    {
        foreach (var kv in ConfigHandler<ModuleManager>.Instance.moduleDatas)
        {
            kv.Value.SaveCacheData();
        }
        
        _saveCacheCounts.Clear();
    }

    /// <summary>
    /// 解锁系统事件
    /// </summary>
    private void unlockSystem(string module, UnlockSystemData data)
    {
        // Routes by module name. The two ad buttons map to the props built in startAdProp
        // ("adLeftBtn" to human explosion, "adRightBtn" to space skill). The tap-house and
        // disaster flags copy data.IsUnlocked and notify their listener. "eventRebirth" toggles
        // the rebirth button on mainNode.
        if (module == "adLeftBtn")
        {
            if (humanExplosionAdPropUIData != null)
            {
                // Sets firstUnlock as well as unlock. The startup check in startAdProp sets only
                // unlock, so firstUnlock tells an unlock during play apart from one restored at
                // start.
                humanExplosionAdPropUIData.firstUnlock = true;
                humanExplosionAdPropUIData.unlock = true;    
            }
        } 
        else if (module == "adRightBtn")
        {
            if (spaceSkillAdPropUIData != null)
            {
                spaceSkillAdPropUIData.firstUnlock = true;
                spaceSkillAdPropUIData.unlock = true;
            }
        }
        else if (module == "adTapHouse")
        {
            unlockAdTapHouse = data.IsUnlocked;
            
            if (unlockAdTapHouseAction != null)
            {
                unlockAdTapHouseAction();
            }
        }
        else if (module == "adDisaster")
        {
            unlockAdDisaster = data.IsUnlocked;

            if (unlockAdDisasterAction != null)
            {
                unlockAdDisasterAction();
            }
        }
        else if (module == "eventRebirth")
        {
            // 世界重生按钮解锁
            mainNode.rebirthBtn.visible = data.IsUnlocked;
        }
    }
    
    /// <summary>
    /// 检查并弹出需要弹出的通知
    /// </summary>
    public void checkPopup()
    {
        // Only the offline reward popup is checked here; called from focus gain.
        checkPopupOffline();
    }
    #endregion
    #region 游戏月卡场景化自由升级
    
    /// <summary>
    /// Holds the two ad prop UI objects so updateAdProp, stopAdProp and setAdPropOverStatus can
    /// loop over them.
    /// </summary>
    private List<AdPropUIData> _adPropUIDatas = new List<AdPropUIData>();
    /// <summary>
    /// Builds one UI object per free-upgrade config entry, keyed by the config id. If two entries
    /// share an id, the later one replaces the earlier.
    /// </summary>
    private void startFreeUpgrade()
    {
        // 普通广告解锁事件
        freeUpgradeUIDatas = new Dictionary<int, AdFreeUpgradeUIData>();
        foreach (AdFreeUpgradeData data in DataHandler<AdFreeUpgradeDataHandler>.Instance.list)
        {
            AdFreeUpgradeUIData d = new AdFreeUpgradeUIData();
            d.start(data, this);
            freeUpgradeUIDatas[data.id] = d;
        }
        freeUpgradeUIMoreOtherDatas = new Dictionary<int, AdFreeUpgradeOtherUIData>();
        foreach (KeyValuePair<int,AdFreeUpgradeOtherData> pair in DataHandler<AdFreeUpgradeDataHandler>.Instance.moreOtherList)
        {
            AdFreeUpgradeOtherUIData d = new AdFreeUpgradeOtherUIData();
            d.start(pair.Value, this);
            // Keyed by the value's id, not by the source dictionary's key.
            freeUpgradeUIMoreOtherDatas[pair.Value.id] = d;
        }
    }

    /// <summary>
    /// 免费升级UI数据
    /// </summary>
    public Dictionary<int, AdFreeUpgradeUIData> freeUpgradeUIDatas;
    
    public AdFreeUpgradeUIData getFreeUpgradeUIData(int id)
    {
        // Passes null as the fallback, so callers get null for an id that has no entry.
        AdFreeUpgradeUIData data = DictionaryConvert.objectValue(freeUpgradeUIDatas, id, null);
        return data;
    }

    /// <summary>
    /// 免费升级UI数据
    /// </summary>
    public Dictionary<int, AdFreeUpgradeOtherUIData> freeUpgradeUIMoreOtherDatas;
    
    public AdFreeUpgradeOtherUIData getFreeUpgradeUIMoreOtherData(int id)
    {
        AdFreeUpgradeOtherUIData data = DictionaryConvert.objectValue(freeUpgradeUIMoreOtherDatas, id, null);
        return data;
    }
    
    private void stopFreeUpgrade()
    {
        
    }

    /// <summary>
    /// 保存游戏月卡和限时礼包信息
    /// </summary>
    public void saveAdFreeUpgrade()
    {
        // Only marks "adFreeUpgrade"; the write happens at the next flush.
        addCacheData("adFreeUpgrade");
    }

    #endregion
    
    #region 广告道具
    /// <summary>
    /// 广告output道具
    /// </summary>
    public AdPropConfig outputConfig => DataHandler<AdPropDataHandler>.Instance.adPropConfig.outputConfig;

    /// <summary>
    /// 广告空间技能
    /// </summary>
    public AdPropConfig spaceSkillConfig => DataHandler<AdPropDataHandler>.Instance.adPropConfig.spaceSkillConfig;

    /// <summary>
    /// 广告去死技能
    /// </summary>
    /// <value></value>
    public AdPropConfig humanExplosionConfig => DataHandler<AdPropDataHandler>.Instance.adPropConfig.humanExplosionConfig;
    
    /// <summary>
    /// 广告空间道具
    /// </summary>
    public AdPropUIData spaceSkillAdPropUIData;
    
    /// <summary>
    /// 广告去死道具
    /// </summary>
    public AdPropUIData humanExplosionAdPropUIData;

    /// <summary>
    /// Clears first so a start after stop does not keep the old objects. Each prop wraps a single
    /// config. Both forward their appear and disappear events to this class. Each prop's unlock
    /// flag comes from the unlock-system state at start.
    /// </summary>
    private void startAdProp()
    {
        _adPropUIDatas.Clear();
        
        // 加载广告道具
        AdPropUIData d1 = new AdPropUIData();
        List<AdPropConfig> ads1 = new List<AdPropConfig>();
        ads1.Add(spaceSkillConfig);
        d1.startAdProp(ads1, this);
        d1.prepareAppearAdProp += prepareAppearAdPropEvent;
        d1.disappearAdPropEvent += disappearAdPropEvent;
        _adPropUIDatas.Add(d1);

        spaceSkillAdPropUIData = d1;
        // Space skill is tied to the "adRightBtn" system, matching unlockSystem.
        spaceSkillAdPropUIData.unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("adRightBtn");
        
        AdPropUIData d2 = new AdPropUIData();
        List<AdPropConfig> ads2 = new List<AdPropConfig>();
        ads2.Add(humanExplosionConfig);
        d2.startAdProp(ads2, this);
        d2.prepareAppearAdProp += prepareAppearAdPropEvent;
        d2.disappearAdPropEvent += disappearAdPropEvent;
        _adPropUIDatas.Add(d2);

        humanExplosionAdPropUIData = d2;
        humanExplosionAdPropUIData.unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("adLeftBtn");
    }

    /// <summary>
    /// Detaches the forwarding handlers but keeps the list; startAdProp clears it on the next
    /// start.
    /// </summary>
    private void stopAdProp()
    {
        foreach (AdPropUIData data in _adPropUIDatas)
        {
            data.prepareAppearAdProp -= prepareAppearAdPropEvent;
            data.disappearAdPropEvent -= disappearAdPropEvent;
        }
    }
    
    /// <summary>
    /// Each prop gets the frame delta.
    /// </summary>
    private void updateAdProp(float dt)
    {
        // 更新广告道具
        foreach (AdPropUIData data in _adPropUIDatas)
        {
            data.updateAdProp(dt);
        }
    }

    /// <summary>
    /// 准备出现奖励道具事件
    /// </summary>
    /// <param name="config"></param>
    private void prepareAppearAdPropEvent(AdPropConfig config)
    {
        // Relays a prop's event through this class's own prepareAppearAdProp, so listeners
        // subscribe in one place for both props.
        prepareAppearAdProp(config);
    }
    
    /// <summary>
    /// 消失广告道具事件
    /// </summary>
    /// <param name="config"></param>
    private void disappearAdPropEvent(AdPropConfig config)
    {
        // Same relay for disappearance.
        disappearAdProp(config);
    }

    /// <summary>
    /// isAd chooses between the config's ad and notAd settings in addRemainTime.
    /// </summary>
    public void outputAddRemainTime(bool isAd = true)
    {
        addRemainTime(outputConfig, isAd);
    }
    
    public void speedupAddRemainTime(bool isAd = true)
    {
    }
    
    public void humanExplosionAddRemainTime(bool isAd = true)
    {
        addRemainTime(humanExplosionConfig, isAd);
    }
    
    public void spaceSkillAddRemainTime(bool isAd = true)
    {
        addRemainTime(spaceSkillConfig, isAd);
    }

    /// <summary>
    /// 增加广告持续时间
    /// </summary>
    public void addRemainTime(AdPropConfig config, bool isAd = true)
    {
        // config.id picks the timer: 1 output, 2 speedup, 3 human explosion, 4 space skill. For
        // output and speedup the multiple is overwritten with the chosen extra before time is
        // added. Example: ad extra 2 and duration 60 set multipleOutputData.multiple to 2 and add
        // 60; the next updateResource multiplies multipleOutput by 2. Ids 3 and 4 only add time.
        if (config.id == 1)
        {
            if (isAd)
            {
                multipleOutputData.multiple = config.ad.extra;
                multipleOutputData.addRemainTime(config.ad.duration);
            }
            else
            {
                multipleOutputData.multiple = config.notAd.extra;
                multipleOutputData.addRemainTime(config.notAd.duration);
            }
        }
        else if (config.id == 2)
        {
            if (isAd)
            {
                multipleSpeedupData.multiple = config.ad.extra;
                multipleSpeedupData.addRemainTime(config.ad.duration);
            }
            else
            {
                multipleSpeedupData.multiple = config.notAd.extra;
                multipleSpeedupData.addRemainTime(config.notAd.duration);
            }
        }
        else if (config.id == 3)
        {
            if (isAd)
            {
                multipleHumanExplosionData.addRemainTime(config.ad.duration);
            }
            else
            {
                multipleHumanExplosionData.addRemainTime(config.notAd.duration);
            }
        }
        else if (config.id == 4)
        {
            if (isAd)
            {
                multipleSpaceSkillData.addRemainTime(config.ad.duration);
            }
            else
            {
                multipleSpaceSkillData.addRemainTime(config.notAd.duration);
            }
        }

        // Marks "adProp" for every call, including an id that matched no branch.
        addCacheData("adProp");
    }
    
    /// <summary>
    /// 设置广告道具的持续时间完成
    /// </summary>
    /// <param name="config"></param>
    public void setAdPropOverStatus(AdPropConfig config)
    {
        // Compares by config id, so every prop whose config has that id is switched to its over
        // state.
        foreach (AdPropUIData data in _adPropUIDatas)
        {
            if (config.id == data.adPropConfig.id)
            {
                data.setAdPropOverStatus();
            }    
        }
    }
    #endregion
    #region 广告加速产出
    
    /// <summary>
    /// 广告加速产出数据
    /// </summary>
    public AdTapHouseData tapHouseData => DataHandler<AdTapHouseDataHandler>.Instance.tapHouseData;
    
    /// <summary>
    /// 广告加速产出配置数据
    /// </summary>
    public AdTapHouseConfig tapHouseConfig => DataHandler<AdTapHouseDataHandler>.Instance.tapHouseConfig;
    
    /// <summary>
    /// 解锁广告加速产出所有功能
    /// </summary>
    public bool unlockAdTapHouse { get; private set; }
    
    /// <summary>
    /// Restores the tap-house multiplier's expiry from the saved expiredTime, hooks its three
    /// callbacks, and registers it so it is ticked with the other multipliers.
    /// </summary>
    private void startAdTapHouse()
    {
        unlockAdTapHouse = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("adTapHouse");
        
        // All three callbacks end in handleAdTapHouseExpire.
        tapHouseData.multipleData.onExpireChange += onAdTapHouseExpireChange;
        tapHouseData.multipleData.onExpireOver += onAdTapHouseExpireOver;
        tapHouseData.multipleData.onExpireHandle += handleAdTapHouseExpire;
        tapHouseData.multipleData.setExpireTime(tapHouseData.expiredTime);
        
        resourceMultipleDatas.Add(tapHouseData.multipleData);
    }

    /// <summary>
    /// Removes the same three handlers startAdTapHouse added; the multiplier itself stays in
    /// resourceMultipleDatas until stopResourceMultiple clears it.
    /// </summary>
    private void stopAdTapHouse()
    {
        tapHouseData.multipleData.onExpireChange -= onAdTapHouseExpireChange;
        tapHouseData.multipleData.onExpireOver -= onAdTapHouseExpireOver;
        tapHouseData.multipleData.onExpireHandle -= handleAdTapHouseExpire;
    }
    
    /// <summary>
    /// 加速产出时长状态发送变化
    /// </summary>
    /// <param name="data"></param>
    private void onAdTapHouseExpireChange(ResourceMultipleData data)
    {
        handleAdTapHouseExpire(data);
    }
    
    /// <summary>
    /// 加速产出时长状态刷新完成
    /// </summary>
    /// <param name="data"></param>
    private void onAdTapHouseExpireOver(ResourceMultipleData data)
    {
        handleAdTapHouseExpire(data);
    }

    /// <summary>
    /// 同步经理加速产出的数据时间最新状态
    /// </summary>
    /// <param name="data"></param>
    private void handleAdTapHouseExpire(ResourceMultipleData data, bool force = false)
    {
        // An expired multiplier is stored as 0, otherwise its expireTime. This runs and marks
        // "adTapHouse" on every call, before the expireChanged test. The disaster and event-task
        // handlers, by contrast, return early when nothing changed.
        tapHouseData.expiredTime = data.isExpired == true ? 0 : data.expireTime;
        saveAdTapHouse();

        if (data.expireChanged == false)
        {
            return;
        }
    }
    
    private void saveAdTapHouse()
    {
        addCacheData("adTapHouse");
    }
    
    #endregion
    /// <summary>
    /// 广告灾难数据
    /// </summary>
    public DisasterData[] disasterDatas => DataHandler<DisasterDataHandler>.Instance.disasterDataArray;

    public DisasterData[] eventTaskDisasterDatas => DataHandler<DisasterDataHandler>.Instance.eventTaskDisasterDataArray;

    /// <summary>
    /// 灾难数量的产出增益
    /// </summary>
    /// <value></value>
    public float disasterOutputAddition { get; private set; }
    
    /// <summary>
    /// 灾难类型的广告解锁
    /// </summary>
    /// <value></value>
    public bool unlockAdDisaster { get; private set; }

    /// <summary>
    /// 广告灾难UI数据集合
    /// </summary>
    private Dictionary<int, DisasterUIData> _disasterUIDatas;

    // 速度疲劳系数
    public MultiplyObjectByFloat disasterSpeedMulObj;

    // sti系数增益
    public MultiplyObjectByFloat disasterSTIMulObj;
    
    /// <summary>
    /// Creates the two disaster multiply objects and computes the output addition. Then, for each
    /// disaster, each ad multiplier gets its saved expiry, the three callbacks and a place in the
    /// per-frame list. Finally the unlock flag is read.
    /// </summary>
    private void startDisaster()
    {
        _disasterUIDatas = new Dictionary<int, DisasterUIData>();
        
        // Both start at 1 with UnitCalculate.Mul. Keyed entries such as "eventTask" are set later
        // through set().
        disasterSpeedMulObj = new MultiplyObjectByFloat(1f, UnitCalculate.Mul);
        disasterSTIMulObj = new MultiplyObjectByFloat(1f, UnitCalculate.Mul);
        
        updateDisasterOutputAddition();

        foreach (DisasterData data in disasterDatas)
        {
            foreach (var kv in data.ad.multipleDatas)
            {
                // The saved expiry is looked up with the same key the multiplier is stored under
                // in multipleDatas.
                kv.Value.setExpireTime(data.ad.expiredTimes[kv.Key]);
                kv.Value.onExpireChange += onAdDisasterExpireChange;
                kv.Value.onExpireOver += onAdDisasterExpireOver;
                kv.Value.onExpireHandle += handleAdDisasterExpire;
                
                resourceMultipleDatas.Add(kv.Value);
            }    
        }
        
        unlockAdDisaster = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("adDisaster");
    }

    private void stopDisaster()
    {
        // Empties the lazily built UI cache that getDisasterUIData fills.
        _disasterUIDatas.Clear();
    }
    
    /// <summary>
    /// Each disaster is ticked. typeChanged is reset before the event fires, so each change is
    /// reported once.
    /// </summary>
    private void updateDisaster(float dt)
    {
        foreach (DisasterData data in disasterDatas)
        {
            data.update(dt);

            if (data.ad.typeChanged)
            {
                data.ad.typeChanged = false;

                if (updateDisasterAdEvent != null)
                {
                    updateDisasterAdEvent(data);
                }
            }
        }
    }

    /// <summary>
    /// Only count upgrades recompute disasterOutputAddition afterwards.
    /// </summary>
    public void upgradeDisasterCount(DisasterData data, int level = 1)
    {
        upgradeDisaster(data, "count", level);
        updateDisasterOutputAddition();
    }
    
    public void upgradeDisasterSpeed(DisasterData data, int level = 1)
    {
        upgradeDisaster(data, "speed", level);
    }
    
    public void upgradeDisasterSkill(DisasterData data, int level = 1)
    {
        upgradeDisaster(data, "skill", level);
    }
    
    public void upgradeDisasterOutput(DisasterData data, int level = 1)
    {
        upgradeDisaster(data, "output", level);
    }

    /// <summary>
    /// Applies the upgrade and marks "disaster" first, then picks the event for the key. A key
    /// other than the four known ones still upgrades and saves but raises no event.
    /// </summary>
    private void upgradeDisaster(DisasterData data, string key, int level = 1)
    {
        data.upgradeLevel(key, level);
        saveDisaster();

        // The chosen delegate is copied to a local, then null-checked before the call.
        OnUpgradeDisaster upgradeEvent = null;
        if (key == "count")
        {
            upgradeEvent = upgradeDisasterCountEvent;
        }
        else if (key == "speed")
        {
            upgradeEvent = upgradeDisasterSpeedEvent;
        }
        else if (key == "skill")
        {
            upgradeEvent = upgradeDisasterSkillEvent;
        }
        else if (key == "output")
        {
            upgradeEvent = upgradeDisasterOutputEvent; 
        }
        
        if (upgradeEvent != null)
        {
            upgradeEvent(data);
        }
    }
    
    private void saveDisaster()
    {
        addCacheData("disaster");
    }
    
    /// <summary>
    /// Lazily creates one UI object per disaster id and reuses it until stopDisaster clears the
    /// cache.
    /// </summary>
    public DisasterUIData getDisasterUIData(DisasterData d)
    {
        DisasterUIData data = null;
        if (!_disasterUIDatas.TryGetValue(d.id, out data))
        {
            data = new DisasterUIData(d, this);
            _disasterUIDatas[d.id] = data;
        }
        
        return data;
    }

    public DisasterUIData getDisasterUIDataById(int id)
    {
        // Looks the id up in the handler's disasterDatas collection, then goes through the same
        // cache.
        DisasterData d = DataHandler<DisasterDataHandler>.Instance.disasterDatas[id];
        return getDisasterUIData(d);
    }
    
    /// <summary>
    /// 更新灾难加成
    /// </summary>
    public void updateDisasterOutputAddition()
    {
        // The result is the product of every disaster's outputAddition, starting from 1. Example:
        // 1.2 and 1.5 give 1.8; with no disasters it stays 1.
        disasterOutputAddition = 1f;

        foreach (DisasterData data in disasterDatas)
        {
            disasterOutputAddition *= data.outputAddition;
        }

        Debug.Log("updateDisasterOutputAddition:outputAddition." + disasterOutputAddition);
    }
    
    /// <summary>
    /// 广告灾难状态发送变化
    /// </summary>
    /// <param name="data"></param>
    private void onAdDisasterExpireChange(ResourceMultipleData data)
    {
        handleAdDisasterExpire(data);
    }
    
    /// <summary>
    /// 广告灾难状态刷新完成
    /// </summary>
    /// <param name="data"></param>
    private void onAdDisasterExpireOver(ResourceMultipleData data)
    {
        handleAdDisasterExpire(data);
    }
    
    /// <summary>
    /// 同步广告灾难的数据时间最新状态
    /// </summary>
    /// <param name="data"></param>
    private void handleAdDisasterExpire(ResourceMultipleData data, bool force = false)
    {
        // Returns unless the expiry changed or force is set. It then finds the disaster owning
        // this multiplier by reference, scanning every disaster's ad multipliers. The inner break
        // and the outer break stop at the first match.
        if (data.expireChanged == false && force == false)
        {
            return;
        }

        DisasterData disaster = null;
        foreach (DisasterData temp in disasterDatas)
        {
            foreach (var kv in temp.ad.multipleDatas)
            {
                if (kv.Value == data)
                {
                    disaster = temp;
                    break;
                }
            }
            
            if (disaster != null)
            {
                break;
            }
        }
        
        // When expired, the stored time becomes 0 and the matching "ad" entry is reset to 1.
        // Otherwise the stored time becomes expireTime: speedup sets the speed "ad" entry to the
        // configured rate for this type, and skill sets the sti "ad" entry to 0.001f.
        if (data.isExpired == true)
        {
            disaster.ad.updateExpiredTime(data.type, 0);

            if (data.type == DisasterAdType.Speedup)
            {
                disaster.speedMulObj.set("ad", 1);
            }
            else if (data.type == DisasterAdType.Skill)
            {
                disaster.stiMulObj.set("ad", 1);
            }
        }
        else
        {
            disaster.ad.updateExpiredTime(data.type, data.expireTime);

            if (data.type == DisasterAdType.Speedup)
            {
                disaster.speedMulObj.set("ad", disaster.ad.config.cons[data.type].rate);
            }
            else if (data.type == DisasterAdType.Skill)
            {
                disaster.stiMulObj.set("ad", 0.001f);
            }
        }

        // Listeners get the owning disaster, then "disaster" is marked for saving.
        if (updateDisasterBuffEvent != null)
        {
            updateDisasterBuffEvent(disaster);
        }
        
        saveDisaster();
    }
    #region 世界
    /// <summary>
    /// 活动数据
    /// </summary>
    public EventData currentEventData { get; private set; }

    /// <summary>
    /// 生活数据
    /// </summary>
    public EventData[] allEventDataList
    {
        get
        {
            return DataHandler<EventDataHandler>.Instance.allEventDataList;
        }
    }

    /// <summary>
    /// Picks the event data for the current scene name, hands its updateUnlockSystem to the unlock
    /// handler, and marks "event" for saving. Everything that reads currentEventData depends on
    /// this running first.
    /// </summary>
    private void preloadEvent()
    {
        Debug.Log("preloadEvent:" + SingletonData<SettingManager>.Instance.currentSceneName);
    
        currentEventData = DataHandler<EventDataHandler>.Instance.getEventData(SingletonData<SettingManager>.Instance.currentSceneName);

        DataHandler<UnlockSystemDataHandler>.Instance.updateUnlockSystem = currentEventData.updateUnlockSystem;

        saveEvent();
    }
    
    private void startEvent()
    {
        // Built empty here; stopEvent clears it and also asks the event handler to clean its UI
        // data.
        _eventUIDatas = new Dictionary<int, EventUIData>();
        
        startEventTask();
        startEventRebirth();
    }

    private void updateEvent(float dt)
    {
        updateEventTask(dt);
    }

    private void stopEvent()
    {
        stopEventTask();
        _eventUIDatas.Clear();
        DataHandler<EventDataHandler>.Instance.cleanUIData();
    }

    private void saveEvent()
    {
        addCacheData("event");
    }

    /// <summary>
    /// 所有活动UI数据
    /// </summary>
    private Dictionary<int, EventUIData> _eventUIDatas;

    /// <summary>
    /// Reads with the indexer, so an id with no entry throws KeyNotFoundException. The entry is
    /// refreshed with updateValue on every call before it is returned.
    /// </summary>
    public EventUIData getEventUIData(int id)
    {
        EventUIData data = _eventUIDatas[id];
        data.updateValue();
        return data;
    }
    
    /// <summary>
    /// 获取下一个活动数据
    /// </summary>
    /// <returns></returns>
    public EventData getNextEventData(EventData data)
    {
        // Linear search for id + 1 anywhere in allEventDataList, independent of array order; null
        // when nothing matches. Example: id 3 looks for 4.
        int nextId = data.id + 1;
        foreach (EventData nextData in allEventDataList)
        {
            if (nextData.id == nextId)
            {
                return nextData;
            }
        }

        return null;
    }
    
    /// <summary>
    /// 获取上一个活动数据
    /// </summary>
    /// <returns></returns>
    public EventData getLastEventData(EventData data)
    {
        // Same search for id − 1.
        int nextId = data.id - 1;
        foreach (EventData nextData in allEventDataList)
        {
            if (nextData.id == nextId)
            {
                return nextData;
            }
        }

        return null;
    }
    
    /// <summary>
    /// 世界重生出现
    /// </summary>
    public bool isEventRebirthAppear
    {
        get
        {
            // True only when the event has rebirth and the user level has reached AppearLevel.
            // Example: AppearLevel 10 gives false at level 9 and true at level 10.
            if (currentEventData.containsRebirth == false)
            {
                return false;   
            }

            if (currentEventData.rebirthData.config.AppearLevel > userData.userLevel)
            {
                return false;               
            }

            return true;
        }
    }
    
    /// <summary>
    /// 世界重生最终点
    /// </summary>
    /// <returns></returns>
    public bool isEventRebirthTarget
    {
        // Same test against rebirthData.targetLevel.
        get
        {
            if (currentEventData.containsRebirth == false)
            {
                return false;   
            }

            if (currentEventData.rebirthData.targetLevel > userData.userLevel)
            {
                return false;               
            }

            return true;
        }
    }
    
    /// <summary>
    /// 世界重生的钻石
    /// </summary>
    public double eventRebirthGem
    {
        // 0 when the event has no rebirth; otherwise the rebirth data computes the gems for the
        // current level.
        get
        {
            if (currentEventData.containsRebirth == false)
            {
                return 0;   
            }
            
            return currentEventData.rebirthData.getGem(userData.userLevel);
        }
    }
    
    private void startEventRebirth()
    {
        // Adds the rebirth humanOutput as the "eventRebirth" entry of the output multiplier. This
        // needs outputMultipleObject, which startResource creates before startEvent runs.
        if (currentEventData.containsRebirth)
        {
            outputMultipleObject.set("eventRebirth", currentEventData.rebirthData.humanOutput);
        }
    }

    /// <summary>
    /// 升级世界重生
    /// </summary>
    public void upgradeEventRebirth()
    {
        // 世界重生获取钻石
        addGem(eventRebirthGem);
        
        // 世界重生progress.1
        currentEventData.rebirthData.updateCount(userData.userLevel);
        
        // The gems are already queued through addGem's saveResource; this marks the event module
        // for the updated rebirth count.
        saveEvent();
    }
    
    #region 活动进度

    /// <summary>
    /// 活动剩余时间
    /// </summary>
    public double eventTaskRemainTime
    {
        // 0 when the event has no task; otherwise the remaining time of the task's multiplier.
        get 
        {
            if (currentEventData.containsTask == false)
            {
                return 0;
            }
            
            return _eventTaskMultipleData.remainTime;
        }
    }

    private ResourceMultipleData _eventTaskMultipleData;

    private EventTaskData _eventTaskData;
    
    /// <summary>
    /// Only for events with a task. Module is "event", so handleEventTaskExpire marks the "event"
    /// module through data.module. The saved expiredTime seeds the timer, and the timer joins the
    /// per-frame list.
    /// </summary>
    private void startEventTask()
    {
        if (currentEventData.containsTask)
        {
            _eventTaskData = currentEventData.taskData;

            ResourceMultipleData data = new ResourceMultipleData();
            data.module = "event";
            data.setExpireTime(_eventTaskData.expiredTime);
            data.onExpireChange += onEventTaskExpireChange;
            data.onExpireOver += onEventTaskExpireOver;
            data.onExpireHandle += handleEventTaskExpire;
            
            _eventTaskMultipleData = data;
            
            resourceMultipleDatas.Add(_eventTaskMultipleData);    
        }
    }

    /// <summary>
    /// Task progress only advances for events that contain a task.
    /// </summary>
    private void updateEventTask(float dt)
    {
        if (currentEventData.containsTask)
        {
            triggerEventTaskByTime(dt);    
        }
    }
    
    /// <summary>
    /// 活动任务追加的输出增益
    /// </summary>
    public MultiplyObjectByFloat outputMultipleObject;
    
    /// <summary>
    /// 活动任务追加的人类速度增益
    /// </summary>
    public MultiplyObjectByFloat speedMultipleObject;

    /// <summary>
    /// 活动任务追加的人类数量增益
    /// </summary>
    public MultiplyObjectByInt humanExtraCountMulObj;

    private void stopEventTask()
    {
        // Drops this reference only; the object stays in resourceMultipleDatas until
        // stopResourceMultiple clears it.
        _eventTaskMultipleData = null;
    }

    /// <summary>
    /// 定时推动任务，0-1进度，到1为满进度
    /// </summary>
    public void triggerEventTaskByTime(float dt)
    {
        // completeTaskEvent fires only in frames where upgradeTaskByTime reports a change.
        bool changed = currentEventData.upgradeTaskByTime(dt);

        if (changed)
        {
            if (completeTaskEvent != null)
            {
                completeTaskEvent(currentEventData.taskData);
            }
        }
    }

    /// <summary>
    /// 更新活动持续时间
    /// </summary>
    public void updateEventTaskExpireTime(double time)
    {
        // A no-op for events without a task, since no task multiplier exists then.
        if (currentEventData.containsTask == false)
        {
            return;
        }
        
        _eventTaskMultipleData.addRemainTime(time);
    }
    
    /// <summary>
    /// 倍率持续时长发送变化
    /// </summary>
    /// <param name="data"></param>
    private void onEventTaskExpireChange(ResourceMultipleData data)
    {
        handleEventTaskExpire(data);
    }

    /// <summary>
    /// 倍率持续时长刷新完成
    /// </summary>
    /// <param name="data"></param>
    private void onEventTaskExpireOver(ResourceMultipleData data)
    {
        handleEventTaskExpire(data);
    }
    
    /// <summary>
    /// 同步活动倍率数据时间最新状态
    /// </summary>
    /// <param name="data"></param>
    private void handleEventTaskExpire(ResourceMultipleData data, bool force = false)
    {
        // Returns unless the expiry changed or force is set, then marks the data's module for
        // saving.
        if (data.expireChanged == false && force == false)
        {
            return;
        }

        addCacheData(data.module);
        
        if (data.isExpired == true)
        {
            _eventTaskData.expiredTime = 0;
            outputMultipleObject.set("eventTask", 1);
            speedMultipleObject.set("eventTask", 1);
            // Expiry resets each "eventTask" entry to the base its object was created with: 1 for
            // the multiplicative output, speed and STI objects, 0 for the additive extra-count
            // object. This needs startHuman and startDisaster to have created those objects.
            humanExtraCountMulObj.set("eventTask", 0);
            disasterSTIMulObj.set("eventTask", 1);

            if (stopTaskEvent != null)
            {
                stopTaskEvent(currentEventData.taskData);
            }    
        }
        else
        {
            _eventTaskData.expiredTime = data.expireTime;
            // While active, the event config's reward values become the "eventTask" entries, and
            // startTaskEvent fires.
            outputMultipleObject.set("eventTask", _eventTaskData.config.Reward.HumanOutput);
            speedMultipleObject.set("eventTask", _eventTaskData.config.Reward.HumanSpeed);
            humanExtraCountMulObj.set("eventTask", _eventTaskData.config.Reward.HumanCount);
            disasterSTIMulObj.set("eventTask", _eventTaskData.config.Reward.DisasterSTIRate);

            if (startTaskEvent != null)
            {
                startTaskEvent(currentEventData.taskData);
            }
        }
    }
    #endregion
    #endregion
    #region Facebook
    /// <summary>
    /// 登陆facebook过程发送错误
    /// </summary>
    private void startFaceBook()
    {
        // Any of the three login outcomes refreshes the output UI through mainNode.
        DataHandler<FacebookManager>.Instance.LoginFailEvent += refreshFacebookMultiply;
        DataHandler<UserBaseDataHandler>.Instance.FacebookLoginFailEvent += refreshFacebookMultiply;
        DataHandler<UserBaseDataHandler>.Instance.FacebookLoginEndEvent += refreshFacebookMultiply;
    }
    
    private void stopFaceBook()
    {
        DataHandler<FacebookManager>.Instance.LoginFailEvent -= refreshFacebookMultiply;
        DataHandler<UserBaseDataHandler>.Instance.FacebookLoginFailEvent -= refreshFacebookMultiply;
        DataHandler<UserBaseDataHandler>.Instance.FacebookLoginEndEvent -= refreshFacebookMultiply;
    }

    private void refreshFacebookMultiply()
    {
        mainNode.updateOutputUI();
    }
    
    #endregion
    #region 房子
    /// <summary>
    /// 房子数据
    /// </summary>
    public HouseData[] houseDatas => DataHandler<HouseDataHandler>.Instance.houseDataArray;

    /// <summary>
    /// Starts unlocking the next house if none is in progress.
    /// </summary>
    private void startHouse()
    {
        // 解锁房子
        unlockingHouse();
    }

    private void stopHouse()
    {
        
    }
    
    /// <summary>
    /// 自动解锁可以解锁的房子
    /// </summary>
    public void unlockingHouse()
    {
        // Does nothing while any house is Unlocking. Otherwise the first Lock house in array order
        // starts unlocking, so this method keeps at most one house unlocking at a time.
        foreach (HouseData data in houseDatas)
        {
            if (data.status == HouseStatus.Unlocking)
            {
                return;
            }
        }

        foreach (HouseData data in houseDatas)
        {
            if (data.status == HouseStatus.Lock)
            {
                unlockingHouse(data);
                break;
            }
        }
    }
    
    /// <summary>
    /// 正处于解锁中
    /// </summary>
    /// <param name="data"></param>
    public void unlockingHouse(HouseData data)
    {
        // The house changes state first, then listeners are told, then "house" is marked.
        data.unlocking();

        if (unlockingHouseEvent != null)
        {
            unlockingHouseEvent(data);
        }

        saveHouse();
    }
    
    /// <summary>
    /// 解锁房屋
    /// </summary>
    /// <param name="data"></param>
    public void unlockHouse(HouseData data)
    {
        // Unlocks the house, schedules a login notification when allowed, saves, notifies, and
        // then calls unlockingHouse so the next locked house begins unlocking.
        data.unlock();
        
        if (SingletonData<NotificationManager>.Instance.GetNotificationsAllowed())
        {
            SingletonData<NotificationManager>.Instance.ScheduleLogin();
        }
        
        saveHouse();

        if (unlockHouseEvent != null)
        {
            unlockHouseEvent(data);
        }

        unlockingHouse();
    }
    
    private void saveHouse()
    {
        addCacheData("house");
    }

    #endregion
    #region 人类
    /// <summary>
    /// 人类数据
    /// </summary>
    public HumanData humanData => DataHandler<HumanDataHandler>.Instance.humanData;

    /// <summary>
    /// 人类配置参数
    /// </summary>
    public HumanConfig humanConfig => DataHandler<HumanDataHandler>.Instance.humanConfig;
    
    public HumanUIData humanUIData;
    
    private Stack<HumanLocusData> _humanLocusDataStack;
    
    /// <summary>
    /// Builds the UI wrapper, the locus pool and the additive extra-count object (base 0,
    /// UnitCalculate.Add).
    /// </summary>
    private void startHuman()
    {
        humanUIData = new HumanUIData(humanData, this);
        
        _humanLocusDataStack = new Stack<HumanLocusData>();
        
        humanExtraCountMulObj = new MultiplyObjectByInt(0, UnitCalculate.Add);
    }

    private void updateHuman(float dt)
    {

    }

    /// <summary>
    /// 人类模块销毁
    /// </summary>
    private void stopHuman()
    {
        // 减少human
        _humanLocusDataStack.Clear();
        // After this, popHumanLocusData and pushHumanLocusData throw NullReferenceException until
        // startHuman runs again.
        _humanLocusDataStack = null;
        
        // 减少human
        humanUIData = null;
    }

    /// <summary>
    /// Set true while the human-explosion ad prop is active and false when it expires, both in
    /// handleExpire.
    /// </summary>
    public bool humanExplosion;

    private void saveHuman()
    {
        addCacheData("human");
    }

    public void upgradeHumanOutput()
    {
        customUpgradeHumanOutput(1);
    }

    public void upgradeHumanSpeed()
    {
        customUpgradeHumanSpeed(1);
    }

    public void upgradeHumanExtraCount()
    {
        customUpgradeHumanExtraCount(1);
    }

    /// <summary>
    /// 升级人类产出
    /// </summary>
    /// <param name="level"></param>
    public void customUpgradeHumanOutput(int level)
    {
        // Output and extra-count upgrades schedule a login notification when allowed. A speed
        // upgrade raises upgradeHumanSpeedEvent instead.
        humanData.upgradeOutput(level);

        if (SingletonData<NotificationManager>.Instance.GetNotificationsAllowed())
        {
            SingletonData<NotificationManager>.Instance.ScheduleLogin();
        }

        saveHuman();
    }

    /// <summary>
    /// 升级人类速度
    /// </summary>
    /// <param name="level"></param>
    public void customUpgradeHumanSpeed(int level)
    {
        humanData.upgradeSpeed(level);

        if (upgradeHumanSpeedEvent != null)
        {
            upgradeHumanSpeedEvent();
        }

        saveHuman();
    }

    /// <summary>
    /// 升级人类额外数量
    /// </summary>
    /// <param name="level"></param>
    public void customUpgradeHumanExtraCount(int level)
    {
        humanData.upgradeExtraCount(level);

        if (SingletonData<NotificationManager>.Instance.GetNotificationsAllowed())
        {
            SingletonData<NotificationManager>.Instance.ScheduleLogin();
        }

        saveHuman();
    }

    /// <summary>
    /// 从缓存取出轨迹数据，没有则新建
    /// </summary>
    public HumanLocusData popHumanLocusData()
    {
        // Reuses pooled objects as they were pushed; nothing here resets their state.
        if (_humanLocusDataStack.Count == 0)
        {
            return new HumanLocusData();
        }

        return _humanLocusDataStack.Pop();
    }

    /// <summary>
    /// 回收轨迹数据
    /// </summary>
    /// <param name="locusData"></param>
    public void pushHumanLocusData(HumanLocusData locusData)
    {
        _humanLocusDataStack.Push(locusData);
    }
    
    #endregion
    #region 离线收入
    /// <summary>
    /// 离线收益效率
    /// </summary>
    public float offlineRate;

    /// <summary>
    /// 离线可获得的最大收益
    /// </summary>
    public double getTotalGold;
    
    /// <summary>
    /// Offline gold for a span of time, built from human output per speed, the output multiplier,
    /// unlocked houses, disaster addition, and the average output of disasters that have a nonzero
    /// count.
    /// </summary>
    public double getOfflineOutputByTime(int time)
    {
        // 根据房子的加成
        int houseAdd = 0;
        foreach (HouseData houseData in houseDatas)
        {
            if (houseData.status == HouseStatus.Unlock)
            {
                ++houseAdd;
            }
        }

        // With no unlocked house the factor is 1 rather than 0.
        if (houseAdd == 0)
        {
            houseAdd = 1;
        }
        
        
        // 计算灾难产能离线effectiveCount的总和
        int allEffectiveCount = 0;
        // 灾难产量延续
        float allOutput = 0f;
        foreach (DisasterData disasterData in disasterDatas)
        {
            if (disasterData.count != 0)
            {
                allOutput += disasterData.output;
                allEffectiveCount += disasterData.count;
            }
        }
        // With no active disaster both sums become 1, so the disaster average contributes ×1.
        if (FloatConvert.isZero(allOutput))
        {
            allOutput = 1f;
        }
        if (allEffectiveCount == 0)
        {
            allEffectiveCount = 1;
        }

        // Example: output 10, speed 2, multipleOutput 1, 3 houses, addition 1, allOutput 4, count
        // 2, time 100 gives 10 × 0.5 × 1 × 3 × 1 × 4 / 2 × 100 / 5 = 600.
        return humanData.output * (1d / humanData.speed) * multipleOutput * houseAdd * disasterOutputAddition * allOutput / allEffectiveCount * time / 5;
    }

    public void startOffline()
    {
        // The rate later multiplies the raw offline gold in checkPopupOfflineReward and
        // getMaxOfflineReward.
        offlineRate = DataHandler<OfflineDataHandler>.Instance.offlineConfig.offlineCF;
    }

    public void stopOffline()
    {
        
    }
    
    /// <summary>
    /// 检查弹起离线信息
    /// </summary>
    private void checkPopupOffline()
    {
        // Reads the stored offline time; values ≤ 0 mean nothing to award. The duration is set to
        // 0 and "event" marked, so one offline span is only paid once. The reward and human checks
        // both get the original time.
        int time = currentEventData.offlineDuration;
        
        // 无存储
        if (time <= 0)
        {
            return;
        }
        addCacheData("event");
        
        currentEventData.offlineDuration = 0;
        
        // 离线奖励
        checkPopupOfflineReward(time);
        // 大量的human产出
        checkProduceManyHuman(time);
    }

    private void checkPopupOfflineReward(int time)
    {
        // The time is capped at offlineMaxTime. Example: 1000 with a max of 600 gives t = 600. g
        // is the raw gold and n is g times offlineRate. Nothing happens when g ≤ 0, and the popup
        // is queued only when the capped t reaches offlineMinTime, after the raw amount, rated
        // amount and gold key are stored for it.
        int t = Mathf.Min(time, offlineMaxTime);
        double g = getOfflineOutputByTime(t);
        double n = g * offlineRate;
        
        
        Debug.Log(string.Format("EventDataHandler.checkPopupOffline:time.{0}, t.{1}, c.{2}, event:{3}", time, t, g, currentEventData.config.Key));
        
        if (g <= 0)
        {
            return;
        }

        // 只有时间大于某个补单，才弹出框
        if (t >= offlineMinTime)
        {
            // 原始值存储到其他地方，用于广告翻倍
            DataHandler<OfflineDataHandler>.Instance.originOfflineAddGold = g;
            DataHandler<OfflineDataHandler>.Instance.offlineAddGold = n;
            DataHandler<OfflineDataHandler>.Instance.resourceGoldKey = currentEventData.goldKey;
            
            SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.OfflineRewardNode);
        }
    }

    /// <summary>
    /// Same gold at the full max time, times offlineRate, and also times adsRate when ads have been
    /// removed.
    /// </summary>
    public double getMaxOfflineReward()
    {
        int t = offlineMaxTime;
        double g = getOfflineOutputByTime(t);
        double n = g * offlineRate;

        if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
        {
            n *= DataHandler<OfflineDataHandler>.Instance.offlineConfig.adsRate;
        }
        
        return n;       
    }
    
    /// <summary>
    /// 用户长时间离线后，会生成较多的人，在每个房子都会生成一个
    /// 查看房子的效果
    /// </summary>
    /// <param name="time"></param>
    private void checkProduceManyHuman(int time)
    {
        // Spans under 180 do nothing. Otherwise every unlocked house is flagged to produce many
        // humans.
        if (time < 180)
        {
            return;
        }

        foreach (HouseData houseData in houseDatas)
        {
            if (houseData.status == HouseStatus.Unlock)
            {
                houseData.needProduceManyHuman = true;
            }
        }
    }
    
    /// <summary>
    /// offline最大offline时间
    /// </summary>
    public int offlineMaxTime
    {
        get
        {
            return DataHandler<OfflineDataHandler>.Instance.offlineConfig.maxTime;
        }
    }
    
    /// <summary>
    /// offline最小offline时间
    /// </summary>
    public int offlineMinTime
    {
        get
        {
            return DataHandler<OfflineDataHandler>.Instance.offlineConfig.minTime;
        }
    }
    #endregion
    #region 资源

    /// <summary>
    /// 游戏金币不是流通型的法币，是游戏货币
    /// 金币的UI显示的是缓存数据
    /// </summary>
    
    /// <summary>
    /// 当前方案的金钱类型
    /// </summary>
    public int currentGoldKey => currentEventData.goldKey;

    /// <summary>
    /// 金币的对象Key
    /// </summary>
    /// <returns></returns>
    public string currentGoldObjectKey => currentEventData.goldObjectKey;

    /// <summary>
    /// 缓存的真实金币
    /// </summary>
    public double getRealGold
    {
        get
        {
            // The handler's real cached count for the current event's gold key; getTotalGold is a
            // separate counter moved by addUIGold and costGold.
            return DataHandler<ResourceDataHandler>.Instance.GetCacheData(currentGoldKey).count;
        }
    }

    /// <summary>
    /// 钻石直接显示真实数据，直接存取真是数据
    /// </summary>
    public double getTotalGem
    {
        get
        {
            return DataHandler<ResourceDataHandler>.Instance.GetCacheData(ResourceData.ResourceGem).count;
        }
    }

    /// <summary>
    /// 基础的产出频率单位：次/s
    /// </summary>
    public float baseMultipleOutput
    {
        get
        {
            // Combined result of the output multiply object, seeded with the event's Extra and
            // adjusted by keyed entries such as "eventRebirth" and "eventTask".
            return outputMultipleObject.result;
        }
    }

    /// <summary>
    /// 基础的速度加成的频率单位：次/s
    /// </summary>
    public float baseMultipleSpeed
    {
        get
        {
            return speedMultipleObject.result;
        }
    }

    /// <summary>
    /// 产出的倍数
    /// </summary>
    public float multipleGold { get; private set; }

    /// <summary>
    /// 产出的倍数
    /// </summary>
    public float multipleOutput
    {
        // multipleOutputEvent fires only when the new value differs exactly from the stored one.
        private set
        {
            if (_multipleOutput == value)
            {
                return;
            }
            
            _multipleOutput = value;
            if (multipleOutputEvent != null)
            {
                multipleOutputEvent();
            }
        }

        get
        {
            return _multipleOutput;
        }
    }
    /// <summary>
    /// Starts at 0, so the first assignment in startResource raises multipleOutputEvent when the
    /// base is nonzero and a subscriber exists.
    /// </summary>
    private float _multipleOutput;

    /// <summary>
    /// 加速的倍数
    /// </summary>
    public float multipleSpeed { get; private set; }


    /// <summary>
    /// 使用广告buff产出倍率对象
    /// </summary>
    public ResourceMultipleData multipleOutputData
    {
        get
        {
            // These four accessors index _multipleDatas by MultipleType, so they are only usable
            // after startResource has filled it.
            return _multipleDatas[(int)ResourceMultipleData.MultipleType.Output];
        }
    }

    /// <summary>
    /// 使用广告buff速度倍率对象
    /// </summary>
    public ResourceMultipleData multipleSpeedupData
    {
        get
        {
            return _multipleDatas[(int)ResourceMultipleData.MultipleType.Speedup];
        }
    }

    /// <summary>
    /// 人类爆炸的倍率
    /// </summary>
    public ResourceMultipleData multipleHumanExplosionData
    {
        get
        {
            return _multipleDatas[(int)ResourceMultipleData.MultipleType.HumanExplosion];
        }
    }

    /// <summary>
    /// 空间人类的倍率
    /// </summary>
    public ResourceMultipleData multipleSpaceSkillData
    {
        get
        {
            return _multipleDatas[(int)ResourceMultipleData.MultipleType.SpaceSkill];
        }
    }

    /// <summary>
    /// 倍数道具
    /// </summary>
    private Dictionary<int, ResourceMultipleData> _multipleDatas;

    
    /// <summary>
    /// 缓存资源变更事件
    /// </summary>
    private Dictionary<int, int> _saveCacheResourceEvents;
    
    /// <summary>
    /// 升级LV保护时间，防止许多任务同事进行
    /// </summary>
    public int levelupTime;

    /// <summary>
    /// Sets the base multipliers, then restores the four ad-prop timers from AdPropDataHandler.
    /// Output and speedup also restore their saved multiple; human explosion and space skill
    /// restore time only. All four are hooked and registered, and the display gold is seeded from
    /// real gold.
    /// </summary>
    private void startResource()
    {
        _saveCacheResourceEvents = new Dictionary<int, int>();

        outputMultipleObject = new MultiplyObjectByFloat(currentEventData.config.Extra, UnitCalculate.Mul);
        speedMultipleObject = new MultiplyObjectByFloat(1f, UnitCalculate.Mul);
        
        _multipleDatas = new Dictionary<int, ResourceMultipleData>();
        
        // 默认倍数
        {
            // Starting values before any ad multiplier is applied; updateResource recomputes them
            // every frame.
            multipleOutput = baseMultipleOutput;
            multipleSpeed = baseMultipleSpeed;
            
            multipleGold = 1f;
        }
        
        {
            ResourceMultipleData data = new ResourceMultipleData();
            data.module = "adProp";
            data.type = (int)ResourceMultipleData.MultipleType.Output;
            data.setExpireTime(DataHandler<AdPropDataHandler>.Instance.goldMultipleExpiredTime);
            data.multiple = DataHandler<AdPropDataHandler>.Instance.goldMultiple;
            _multipleDatas[data.type] = data;
        }
        
        {
            ResourceMultipleData data = new ResourceMultipleData();
            data.module = "adProp";
            data.type = (int)ResourceMultipleData.MultipleType.Speedup;
            data.setExpireTime(DataHandler<AdPropDataHandler>.Instance.speedupMultipleExpiredTime);
            data.multiple = DataHandler<AdPropDataHandler>.Instance.speedupMultiple;
            _multipleDatas[data.type] = data;
        }
        
        {
            ResourceMultipleData data = new ResourceMultipleData();
            data.module = "adProp";
            data.type = (int)ResourceMultipleData.MultipleType.HumanExplosion;
            data.setExpireTime(DataHandler<AdPropDataHandler>.Instance.humanExplosionExpiredTime);
            _multipleDatas[data.type] = data;
        }
        
        {
            ResourceMultipleData data = new ResourceMultipleData();
            data.module = "adProp";
            data.type = (int)ResourceMultipleData.MultipleType.SpaceSkill;
            data.setExpireTime(DataHandler<AdPropDataHandler>.Instance.spaceSkillExpiredTime);
            _multipleDatas[data.type] = data;
        }
        
        // All four share onExpireChange, onExpireOver and handleExpire, which tell them apart by
        // module and type.
        foreach (var kv in _multipleDatas)
        {
            kv.Value.onExpireChange += onExpireChange;
            kv.Value.onExpireOver += onExpireOver;
            kv.Value.onExpireHandle += handleExpire;
            
            resourceMultipleDatas.Add(kv.Value);
        }

        // 世界数据尚未加载，临时定义为当前真实的金币
        getTotalGold = getRealGold;
    }
    
    private void startResourceOver()
    {
        // 广告持续时间最新的倍率
        updateResource(0);
    }

    /// <summary>
    /// Rebuilt from the bases each call: every Output-type entry multiplies multipleOutput and
    /// every Speedup-type entry multiplies multipleSpeed. Example: base 1.5 and an output multiple
    /// of 2 give 3. multipleGold is reset to 1 each time.
    /// </summary>
    private void updateResource(float dt)
    {
        // 倍数数据计算出来
        multipleOutput = baseMultipleOutput;
        multipleSpeed = baseMultipleSpeed;
        multipleGold = 1f;

        foreach (var kv in _multipleDatas)
        {
            if (kv.Value.type == (int)ResourceMultipleData.MultipleType.Output)
            {
                multipleOutput = multipleOutput * kv.Value.multiple;
            }
            else if (kv.Value.type == (int)ResourceMultipleData.MultipleType.Speedup)
            {
                multipleSpeed = multipleSpeed * kv.Value.multiple;
            }
        }

        // A zero speed product falls back to 1, which keeps 1 / speed in getOfflineOutputByTime
        // finite.
        if (FloatConvert.isAbsZero(multipleSpeed))
        {
            multipleSpeed = 1f;
        }
        
        // 收集的金币
        updateCacheResource(dt);
    }

    /// <summary>
    /// 更新缓存资源
    /// </summary>
    /// <param name="dt"></param>
    private void updateCacheResource(float dt)
    {
        // With no changeResourceEvent subscriber it returns before Clear, so queued ids wait and
        // are sent once a listener exists.
        if (_saveCacheResourceEvents.Count == 0)
        {
            return;
        }

        if (changeResourceEvent == null)
        {
            return;
        }
        
        foreach (var kv in _saveCacheResourceEvents)
        {
            changeResourceEvent(kv.Key);
        }
        
        _saveCacheResourceEvents.Clear();
    }

    /// <summary>
    /// Every ad-prop timer is asked to report its remaining time.
    /// </summary>
    public void updateResourceStatus()
    {
        foreach (KeyValuePair<int, ResourceMultipleData> pair in _multipleDatas)
        {
            pair.Value.updateRemainTimeEvent();
        }
    }

    private void addCacheResourceEvent(int module)
    {
        // Same set pattern as addCacheData: one event per resource id per update, however many
        // changes.
        _saveCacheResourceEvents[module] = 1;
    }
    
    /// <summary>
    /// 为了UI上好看设计
    /// </summary>
    /// <param name="count"></param>
    public void addUIGold(double count)
    {
        // Moves only the display counter and queues a gold event; the real resource count is not
        // touched.
        getTotalGold += count;
        
        addCacheResourceEvent(ResourceData.ResourceGold);
    }
    
    /// <summary>
    /// 收益增加资源
    /// </summary>
    /// <param name="gold"></param>
    public void outputAddGold(double count, bool multiple = false, bool updateReal = true)
    {
        // The experience is computed from the count passed in, before any multipleGold scaling
        // inside addGold.
        addGold(count, currentGoldKey, multiple, updateReal);

        // 增加附加的经验
        var exp = this.getGoldExp(count);
        this.addExp(exp);
    }
    
    /// <summary>
    /// 增加金币(请不要用量大的数据进行多次计算，否则性能有问题)
    /// </summary>
    /// <param name="count">金币数量</param>
    public void addGold(double count, bool multiple = false, bool updateReal = true)
    {
        // Uses the current event's gold key.
        addGold(count, currentGoldKey, multiple, updateReal);
    }
    public void addGold(double count, int goldKey, bool multiple = false, bool updateReal = true)
    {
        // multipleGold is 1 at every place this class assigns it, so multiple = true currently
        // leaves count unchanged.
        if (multiple)
        {
            count *= multipleGold;
        }

        ResourceData resourceData = DataHandler<ResourceDataHandler>.Instance.GetCacheData(goldKey);
        // Adds to the real count for goldKey and, when updateReal is set, to the display counter.
        // The queued resource event id is ResourceData.ResourceGold whatever goldKey was passed.
        resourceData.ReloadCount(resourceData.count + count);
        
        // 可以减少UI的计算
        if (updateReal)
        {
            addUIGold(count);    
        }
        
        saveResource(ResourceData.ResourceGold);
    }

    /// <summary>
    /// 减少金币
    /// </summary>
    public ServerErrorCode costGold(double count)
    {
        // 减少实时产出
        ResourceData resourceData = DataHandler<ResourceDataHandler>.Instance.GetCacheData(currentGoldKey);
        // Both the real and the display counts are clamped at 0, and the result is always
        // NO_ERROR. Example: 20 − 5 gives 15, and 20 − 30 gives 0. Sufficiency is checked
        // separately through checkGoldEnough.
        resourceData.ReloadCount(Mathd.Max(resourceData.count - count, 0));

        // 减少UI数据
        getTotalGold = Mathd.Max(getTotalGold - count, 0);
        
        saveResource(ResourceData.ResourceGold);
        
        return ServerErrorCode.NO_ERROR;
    }
    
    /// <summary>
    /// 增加钻石
    /// </summary>
    public void addGem(double count)
    {
        // The clamp at 0 means a negative count can lower gems no further than 0.
        ResourceData resourceData = DataHandler<ResourceDataHandler>.Instance.GetCacheData(ResourceData.ResourceGem);
        resourceData.ReloadCount(Mathd.Max(resourceData.count + count, 0));
        
        saveResource(ResourceData.ResourceGem);
    }

    /// <summary>
    /// 减少钻石
    /// </summary>
    public ServerErrorCode costGem(double count)
    {
        ResourceData resourceData = DataHandler<ResourceDataHandler>.Instance.GetCacheData(ResourceData.ResourceGem);
        // Clamped at 0 and always NO_ERROR; checkGemEnough is the separate sufficiency test.
        resourceData.ReloadCount(Mathd.Max(resourceData.count - count, 0));
        
        saveResource(ResourceData.ResourceGem);
        
        return ServerErrorCode.NO_ERROR;
    }

    /// <summary>
    /// 判断金币是否足够
    /// </summary>
    /// <returns></returns>
    public bool checkGoldEnough(double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.CheckEnough(currentGoldKey, cost);
    }
    
    /// <summary>
    /// 金币缺少的数量
    /// </summary>
    /// <returns></returns>
    public double getGoldLackCount(double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.GetLackCount(currentGoldKey, cost);
    }
    
    /// <summary>
    /// 判断钻石是否足够
    /// </summary>
    /// <returns></returns>
    public bool checkGemEnough(double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.CheckEnough(ResourceData.ResourceGem, cost);
    }
    
    /// <summary>
    /// 钻石缺少的数量
    /// </summary>
    /// <returns></returns>
    public double getGemLackCount(double cost)
    {
        return DataHandler<ResourceDataHandler>.Instance.GetLackCount(ResourceData.ResourceGem, cost);
    }
    
    /// <summary>
    /// Two batches: "resource" is written in the next lateUpdate, and the resource id event is sent
    /// in the next updateResource.
    /// </summary>
    public void saveResource(int id)
    {
        addCacheData("resource");
        addCacheResourceEvent(id);
    }
    
    /// <summary>
    /// 加速广告持续时长发送变化
    /// </summary>
    /// <param name="data"></param>
    private void onExpireChange(ResourceMultipleData data)
    {
        handleExpire(data);
    }
    
    /// <summary>
    /// 加速广告持续时长刷新完成
    /// </summary>
    /// <param name="data"></param>
    private void onExpireOver(ResourceMultipleData data)
    {
        // After the shared handling, the matching ad prop UI is switched to its over state for the
        // space-skill and human-explosion timers.
        handleExpire(data);

        // 同步数据到界面
        if (data.type == (int)ResourceMultipleData.MultipleType.SpaceSkill)
        {
            setAdPropOverStatus(spaceSkillConfig);
        }
        else if (data.type == (int)ResourceMultipleData.MultipleType.HumanExplosion)
        {
            setAdPropOverStatus(humanExplosionConfig);
        }
    }
    
    /// <summary>
    /// 同步加速广告数据时间最新状态
    /// </summary>
    /// <param name="data"></param>
    private void handleExpire(ResourceMultipleData data, bool force = false)
    {
        // Returns unless the expiry changed or force is set. On expiry, ad-prop human explosion
        // clears humanExplosion, space skill raises stopSpaceSkillEvent, and expireOverEvent
        // fires. While active, ad-prop timers write their expiry, plus the multiple for output and
        // speedup, back to AdPropDataHandler and raise expireChangeEvent.
        if (data.expireChanged == false && force == false)
        {
            return;
        }
        
        if (data.isExpired == true)
        {
            if (data.module == "adProp")
            {
                if (data.type == (int)ResourceMultipleData.MultipleType.HumanExplosion)
                {
                    humanExplosion = false;
                }
                else if (data.type == (int)ResourceMultipleData.MultipleType.SpaceSkill)
                {
                    stopSpaceSkill();
                }
            }

            if (expireOverEvent != null)
            {
                expireOverEvent(data);    
            }
        }
        else 
        {
            if (data.module == "adProp")
            {
                if (data.type == (int)ResourceMultipleData.MultipleType.Output)
                {
                    DataHandler<AdPropDataHandler>.Instance.goldMultipleExpiredTime = data.expireTime;
                    DataHandler<AdPropDataHandler>.Instance.goldMultiple = data.multiple;
                }
                else if (data.type == (int)ResourceMultipleData.MultipleType.Speedup)
                {
                    DataHandler<AdPropDataHandler>.Instance.speedupMultipleExpiredTime = data.expireTime;
                    DataHandler<AdPropDataHandler>.Instance.speedupMultiple = data.multiple;
                }
                else if (data.type == (int)ResourceMultipleData.MultipleType.HumanExplosion)
                {
                    DataHandler<AdPropDataHandler>.Instance.humanExplosionExpiredTime = data.expireTime;
                    humanExplosion = true;
                }
                else if (data.type == (int)ResourceMultipleData.MultipleType.SpaceSkill)
                {
                    DataHandler<AdPropDataHandler>.Instance.spaceSkillExpiredTime = data.expireTime;
                    // The duration comes from multipleSpaceSkillData, which is the same object as
                    // data for this type, cast to float.
                    triggerSpaceSkill((float)multipleSpaceSkillData.remainTime);
                }
            
                if (expireChangeEvent != null)
                {
                    expireChangeEvent(data);
                }
            }
        }   
    }
    #endregion
    #region 倍率管理
    /// <summary>
    /// 倍率管理对象，可以支持犒赏使用，每个对象都拥有剩余倍率buff时间
    /// resources，世界，ad和消耗模块，会申请resources的使用权限，为了减少遍历，每次直接遍历即可
    /// </summary>

    /// <summary>
    /// 资源倍数对象
    /// </summary>
    public ExtendList<ResourceMultipleData> resourceMultipleDatas { get; private set; }
    
    /// <summary>
    /// 初始化资源倍数对象
    /// </summary>
    private void startResourceMultiple()
    {
        // Must run before every module that registers a multiplier; see the order in preload.
        resourceMultipleDatas = new ExtendList<ResourceMultipleData>();
    }
    
    private void stopResourceMultiple()
    {
        resourceMultipleDatas.Clear();
        resourceMultipleDatas = null;
    }

    private void preloadResourceMultipleOver()
    {
        // Called from preloadOver after every start step has registered its multipliers.
        foreach (ResourceMultipleData data in resourceMultipleDatas.ToArray)
        {
            data.preloadOver();
        }
    }

    private void updateResourceMultiple(float dt)
    {
        // Each registered multiplier gets the frame delta; their expire callbacks are wired to the
        // handlers above.
        foreach (ResourceMultipleData data in resourceMultipleDatas.ToArray)
        {
            data.update(dt);
        }
    }
    
    private void refreshResourceMultipleExpireTime(bool focusStatus)
    {
        foreach (ResourceMultipleData data in resourceMultipleDatas.ToArray)
        {
            // Passes the focus state to each multiplier.
            data.refreshExpireTime(focusStatus);
        }
    }
    #endregion
    #region 抽奖
    /// <summary>
    /// 占用id奖励的点击数据
    /// </summary>
    /// <param name="rewardId">奖励的id</param>
    public void claimRewardId(int rewardId)
    {
        // Uses ClaimRewardParameters.Default; the list comes from RewardDataHandler by id.
        claimRewardIdByParameters(rewardId, ClaimRewardParameters.Default);
    }
    
    /// <summary>
    /// 占用id奖励的点击数据
    /// </summary>
    /// <param name="rewardId"></param>
    /// <param name="parameters"></param>
    public void claimRewardIdByParameters(int rewardId, ClaimRewardParameters parameters)
    {
        // 大部分两项，分别是exp、钻石、金币、人类数量加成、输出产出加成
        claimRewardListByParameters(ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId), parameters);
    }
    
    /// <summary>
    /// 占用列表奖励的点击数据
    /// </summary>
    /// <param name="list"></param>
    public void claimRewardList(List<ObjectKeyCount> list)
    {
        claimRewardListByParameters(list, ClaimRewardParameters.Default);
    }
    
    /// <summary>
    /// 占用列表奖励的点击数据
    /// </summary>
    /// <param name="list"></param>
    public void claimRewardListByParameters(List<ObjectKeyCount> list, ClaimRewardParameters parameters)
    {
        foreach (ObjectKeyCount item in list)
        {
            // Items are claimed one by one in list order with the same parameters.
            claimRewardByParameters(item, parameters);
        }
    }
    
    /// <summary>
    /// 占用单一奖励
    /// </summary>
    /// <param name="item"></param>
    public void claimReward(ObjectKeyCount item)
    {
        claimRewardByParameters(item, ClaimRewardParameters.Default);
    }
    
    /// <summary>
    /// 占用单一奖励
    /// </summary>
    /// <param name="item"></param>
    /// <param name="parameters"></param>
    public void claimRewardByParameters(ObjectKeyCount item, ClaimRewardParameters parameters)
    {
        // Only objects of type "resource" are granted, and only the gold, exp and gem keys. Any
        // other type or key is ignored. Gold goes through addGold, so it earns no extra
        // experience, unlike outputAddGold.
        string type = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(item.Key).Type;
        if (type == "resource")
        {
            // 金币
            if (item.Key == "resourceGold")
            {
                addGold(item.Count, parameters.multiple);
            }
            // 经验
            else if (item.Key == "resourceExp")
            {
                addExp(item.Count);
            }
            // 钻石
            else if (item.Key == "resourceGem")
            {
                addGem(item.Count);
            }
        }
    }
    
    /// <summary>
    /// 商店商品奖励占用
    /// </summary>
    /// <param name="productConfig"></param>
    public void claimShopProductReward(ShopProductConfig productConfig)
    {
        // Increments the purchase count for the product, claims its reward list with default
        // parameters, and marks "shop".
        DataHandler<ShopDataHandler>.Instance.shopProductDatas[productConfig.ProductId].currentCount += 1;

        // 占用奖励列表
        claimRewardIdByParameters(productConfig.RewardId, default);
        
        addCacheData("shop");
    }
    #endregion
    #region 空间技能
    /// <summary>
    /// 获取space数据
    /// </summary>
    public SpaceConfig spaceConfig => DataHandler<SpaceDataHandler>.Instance.spaceConfig;

    /// <summary>
    /// Called from handleExpire with the space-skill timer's remaining time.
    /// </summary>
    public void triggerSpaceSkill(float duration)
    {
        if (triggerSpaceSkillEvent != null)
        {
            triggerSpaceSkillEvent(duration);
        }
    }
    
    public void stopSpaceSkill()
    {
        if (stopSpaceSkillEvent != null)
        {
            stopSpaceSkillEvent();
        }
    }
    #endregion
    #region 经理模块
    /// <summary>
    /// 玩家基础数据
    /// </summary>
    /// <value></value>
    public GameUserData userData => DataHandler<UserDataHandler>.Instance.GameUserData;
    
    #region 等级事件
    /// <summary>
    /// 升级剩余的时间，防止服务器发送的level不准确
    /// 虽然这种情况比较少
    /// </summary>
    public int levelupRemainTime => NTPManager.Instance.time - levelupTime;
    
    /// <summary>
    /// The class listens to its own changeLevelEvent, so every level change runs the unlock check
    /// and marks "unlockSystem".
    /// </summary>
    private void startUser()
    {
        changeLevelEvent += onChangeLevelEvent;
    }

    private void stopUser()
    {
        changeLevelEvent -= onChangeLevelEvent;
    }
    
    /// <summary>
    /// 获取升级需要的经验值
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public double getNeedExp(int level)
    {
        // Requirement for the given level, from the user data.
        return userData.getLevelExp(level);
    }
    
    /// <summary>
    /// 涨经验值
    /// </summary>
    /// <param name="addExp"></param>
    public void addExp(double addExp)
    {
        // Adds experience, notifies, and saves. It then tries an automatic level-up and posts the
        // guide notifications.
        userData.addExp(addExp);

        if (expChangeEvent != null)
        {
            expChangeEvent(addExp);
        }
        
        saveUser();
        
        // 自动升级
        updateLevelByAuto();
        
        // 推送引导2
        GuideDataHandler.PostNotificationGuide2();
        
        //检测通知引导3
        GuideDataHandler.PostNotificationGuide3();
    }
    
    /// <summary>
    /// 自动刷新升级
    /// </summary>
    public void updateLevelByAuto(bool popup = true)
    {
        // 没有level刷新配置，直接跳过
        if (userData.Config.containsLevelPopup == false)
        {
            // Returns when the config has no level popup settings or no level-up is pending.
            return;
        }
        
        if (userData.needUpgradeLevel == false)
        {
            return;
        }
        
        // When the next level divides evenly by the popup interval for the current level and
        // levelupRemainTime is at least 5, mainNode shows the level-up popup. Otherwise the
        // automatic animation's value goes to upgradeLevel. Example: level 9 with an interval of 5
        // gives 10 % 5 == 0, so the popup path is taken; level 10 gives 11 % 5 ≠ 0, so the
        // automatic path.
        if ((userData.userLevel + 1) % userData.Config.getLevelPopup(userData.userLevel) == 0 && levelupRemainTime >= 5)
        {
            mainNode.levelupEvent(popup);
        }
        else 
        {
            double value = mainNode.autoLevelUpAni();
            
            // 升级user
            upgradeLevel(value);
        }
    }
    
    /// <summary>
    /// 升级经验值
    /// </summary>
    public void upgradeLevel(double exp = 0)
    {
        // Acts only when experience has reached the next level's requirement. changeLevelEvent is
        // invoked without a null check; it is non-null while started because startUser subscribes
        // onChangeLevelEvent.
        if (userData.exp >= userData.getLevelExp(userData.userLevel + 1))
        {
            userData.addLevel(exp);
            changeLevelEvent(userData.userLevel);

            saveUser();
            
            // 服务器统计
            ChannelManager.Instance.TrackingEventLevelAchievedEvent(
            DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId,
                userData.userLevel,
                currentEventData.id);
                
            // An extra scene-tracking call is made only for event id 0 on reaching level 2.
            if (currentEventData.id == 0 && userData.userLevel == 2)
            {
                ChannelManager.Instance.TrackingScene(
                    DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId,
                    "levelup_to_2");
            }
        }
    }
    
    private void saveUser()
    {
        addCacheData("user");
        // changeUserDataEvent is invoked without a null check, so a subscriber must be attached
        // whenever addExp or upgradeLevel runs.
        changeUserDataEvent();
    }
    
    /// <summary>
    /// 升级事件
    /// </summary>
    /// <param name="level"></param>
    private void onChangeLevelEvent(int level)
    {
        // 检查自动解锁的系统
        DataHandler<UnlockSystemDataHandler>.Instance.checkUnlockSystemByLevel(level);
        
        // 缓存解锁的系统
        addCacheData("unlockSystem");
    }
    
    /// <summary>
    /// 增加GemUI事件
    /// </summary>
    public void onChangeLevelEventByUI()
    {

    }
    
    #endregion
    
    /// <summary>
    /// 根据当前金币算获取的经验
    /// </summary>
    /// <returns></returns>
    public double getGoldExp(double gold)
    {
        // Experience is baseExp(level) × gold × goldExpCF^(level − 1). Example: base 0.1, gold
        // 100, CF 1.1 at level 3 gives 10 × 1.21 = 12.1.
        var baseExp = userData.Config.getBaseGoldExp(userData.userLevel);

        var value = baseExp * gold;
        
        var level = userData.userLevel;

        return value * Mathd.Pow(userData.Config.goldExpCF, level - 1);
    }

    /// <summary>
    /// 升级获得金币数
    /// </summary>
    /// <returns></returns>
    public double getLevelUpGetGold()
    {
        // Gold is levelUpBaseGold × levelUpGoldCF^(level − 1). Example: base 50, CF 2 at level 4
        // gives 400.
        double baseData = userData.Config.levelUpBaseGold;

        var level = userData.userLevel;

        return baseData * Mathd.Pow(userData.Config.levelUpGoldCF, level - 1);
    }
        

    #endregion
}

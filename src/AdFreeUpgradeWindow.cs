/*
 * Shows a popup offering one free multi-level upgrade, paid for with a rewarded video ad. The
 * upgrade applies to one of five stats: a human's extra count, speed or output, or a disaster's
 * speed or skill. The constructor supplies either human or disaster data. OnInit reads the
 * matching free-upgrade data, computes the level the upgrade would reach and fills in the labels
 * and icons. Pressing the free button requests the ad; when its callback playAdResult is rewarded,
 * it routes through getAdReward to the upgrade method for the stored type and closes the window,
 * and an unrewarded result leaves the window open.
 */
using EducationUI;
using FairyGUI;
using GameSDK;

// 广告升级内容界面
public class AdFreeUpgradeWindow : PopupWindow<AdFreeUpgradePropUI.AdFreeUpgradeMainNode>
{
    private BaseUISource _uiSource;
    /// <summary>
    /// Selects both the branch in OnInit and the upgrade method in getAdReward. Any type other than
    /// the five handled ones leaves an empty icon, level 0 labels and a button that upgrades
    /// nothing.
    /// </summary>
    private MenuCellNodeType _type;
    /// <summary>
    /// Only one of these two is set, by whichever constructor ran. Human types read _humanData and
    /// disaster types read _disasterData, so the type passed must match the constructor's data or
    /// OnInit dereferences null.
    /// </summary>
    private HumanData _humanData;
    private DisasterData _disasterData;

    /// <summary>
    /// _nextLevel is only used for the label; _freeUpgradeLevel is the amount actually passed to
    /// the upgrade calls.
    /// </summary>
    private int _nextLevel;
    private int _freeUpgradeLevel;

    public AdFreeUpgradeWindow(MenuCellNodeType type, HumanData humanData)
    {
        _type = type;
        _humanData = humanData;
        initUI();
    }

    public AdFreeUpgradeWindow(MenuCellNodeType type, DisasterData disasterData)
    {
        _type = type;
        _disasterData = disasterData;
        initUI();
    }

    /// <summary>
    /// Shared by both constructors: registers the UI package so the base window can load
    /// AdFreeUpgradeMainNode from it.
    /// </summary>
    private void initUI()
    {
        _uiSource = new BaseUISource(true, new string[] { "AdFreeUpgradePropUI" });
        AddUISource(_uiSource);
        PackageName = "AdFreeUpgradePropUI";
        ResourceName = "AdFreeUpgradeMainNode";
    }

    public override void Dispose()
    {
        // Releases the package registered in initUI before the base window tears down.
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        string url = string.Empty;
        int currentLevel = 0;
        _nextLevel = 0;
        _freeUpgradeLevel = 0;
        // Every branch follows the same pattern: fetch the free-upgrade data (key 0 for human
        // stats, the disaster id for disaster stats), take its level step, add it to the current
        // level and clamp to the configured maximum. For example, current 8 with step 5 and
        // maximum 10 shows a next level of 10.
        if (_type == MenuCellNodeType.HumanExtraCount)
        {
            AdFreeUpgradeOtherUIData adFreeUpgradeOtherUIData = educationData.getFreeUpgradeUIMoreOtherData(0);
            _freeUpgradeLevel = adFreeUpgradeOtherUIData.getLevelUpLevel();
            url = "ui://EducationUI/HumanTouchIcon";
            currentLevel = _humanData.extraCountLevel;
            _nextLevel = currentLevel + _freeUpgradeLevel;
            if (_nextLevel > _humanData.config.extraCountMaxLevel)
            {
                _nextLevel = _humanData.config.extraCountMaxLevel;
            }
            // Called while the window initialises, before and regardless of whether the ad is
            // later watched.
            adFreeUpgradeOtherUIData.setOverStatus();
        }
        else if (_type == MenuCellNodeType.HumanSpeed)
        {
            AdFreeUpgradeOtherUIData adFreeUpgradeOtherUIData = educationData.getFreeUpgradeUIMoreOtherData(0);
            _freeUpgradeLevel = adFreeUpgradeOtherUIData.getLevelUpLevel();
            url = "ui://EducationUI/HumanSpeedIcon";
            currentLevel = _humanData.speedLevel;
            _nextLevel = currentLevel + _freeUpgradeLevel;
            if (_nextLevel > _humanData.config.speedMaxLevel)
            {
                _nextLevel = _humanData.config.speedMaxLevel;
            }
            adFreeUpgradeOtherUIData.setOverStatus();
        }
        else if (_type == MenuCellNodeType.HumanOutput)
        {
            AdFreeUpgradeOtherUIData adFreeUpgradeOtherUIData = educationData.getFreeUpgradeUIMoreOtherData(0);
            _freeUpgradeLevel = adFreeUpgradeOtherUIData.getLevelUpLevel();
            url = "ui://EducationUI/HumanOutputIcon";
            currentLevel = _humanData.outputLevel;
            _nextLevel = currentLevel + _freeUpgradeLevel;
            if (_nextLevel > _humanData.config.outputMaxLevel)
            {
                _nextLevel = _humanData.config.outputMaxLevel;
            }
            adFreeUpgradeOtherUIData.setOverStatus();
        }
        else if (_type == MenuCellNodeType.DisasterSpeed)
        {
            AdFreeUpgradeOtherUIData adFreeUpgradeOtherUIData = educationData.getFreeUpgradeUIMoreOtherData(_disasterData.id);
            _freeUpgradeLevel = adFreeUpgradeOtherUIData.getLevelUpLevel();
            url = "ui://EducationUI/EventSpeedIcon";
            currentLevel = _disasterData.speedData.level;
            _nextLevel = currentLevel + _freeUpgradeLevel;
            if (_nextLevel > _disasterData.speedConfig.maxLevel)
            {
                _nextLevel = _disasterData.speedConfig.maxLevel;
            }
            adFreeUpgradeOtherUIData.setOverStatus();
        }
        else if (_type == MenuCellNodeType.DisasterSkill)
        {
            AdFreeUpgradeOtherUIData adFreeUpgradeOtherUIData = educationData.getFreeUpgradeUIMoreOtherData(_disasterData.id);
            _freeUpgradeLevel = adFreeUpgradeOtherUIData.getLevelUpLevel();
            url = "ui://EducationUI/EventSkillIcon";
            currentLevel = _disasterData.skillData.level;
            _nextLevel = currentLevel + _freeUpgradeLevel;
            if (_nextLevel > _disasterData.skillConfig.maxLevel)
            {
                _nextLevel = _disasterData.skillConfig.maxLevel;
            }
            adFreeUpgradeOtherUIData.setOverStatus();
        }

        mainNode.adapterNode.mainNode.lastNode.iconNode.url = url;
        mainNode.adapterNode.mainNode.nextNode.iconNode.url = url;

        mainNode.adapterNode.mainNode.closeButton.onClick.Add(CloseBtnEvent);
        // The key is looked up as a localised format string, then filled with the level number.
        mainNode.adapterNode.mainNode.lastLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}", true), currentLevel);
        mainNode.adapterNode.mainNode.nextLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}", true), _nextLevel);

        mainNode.adapterNode.mainNode.freeBtn.onClick.Add(adBtnEvent);

        // Filled with the raw level step, not the clamped difference between the two level labels.
        mainNode.adapterNode.mainNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("ad free upgrade desc", true), _freeUpgradeLevel);
    }

    protected override void OnShown()
    {
        base.OnShown();

        mainNode.adapterNode.mainNode.showAni.Play();
    }

    private void adBtnEvent()
    {
        // The ad result arrives later through playAdResult, but the click is tracked right away,
        // whatever that result turns out to be.
        EducationNode.Instance.playRewardedVideoAd(playAdResult);
        ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_freeupgrade_click", EducationNode.Instance.mainData.currentEventData.id);
    }

    private void getAdReward(bool rewarded)
    {
        // Dispatches on the same type OnInit used, so the upgrade applies to the stat whose levels
        // were displayed.
        if (_type == MenuCellNodeType.HumanExtraCount)
        {
            upgradeHumanExtraCountAd(rewarded);
        }
        else if (_type == MenuCellNodeType.HumanSpeed)
        {
            upgradeHumanSpeedUpAd(rewarded);
        }
        else if (_type == MenuCellNodeType.HumanOutput)
        {
            upgradeHumanOutputAd(rewarded);
        }
        else if (_type == MenuCellNodeType.DisasterSpeed)
        {
            upgradeDisasterSpeed(rewarded);
        }
        else if (_type == MenuCellNodeType.DisasterSkill)
        {
            upgradeDisasterSkill(rewarded);
        }
    }

    private void playAdResult(bool rewarded)
    {
        // Only a rewarded result applies the upgrade and closes; otherwise the window stays open
        // and the button can be pressed again.
        if (rewarded)
        {
            getAdReward(rewarded);
            CloseBtnEvent();
        }
    }

    /// <summary>
    /// The five upgrade methods share one shape: apply _freeUpgradeLevel through educationData,
    /// send an analytics event carrying the level read after that call, then record the ad view
    /// under the current event id. When reached from playAdResult, rewarded is always true.
    /// </summary>
    private void upgradeHumanSpeedUpAd(bool rewarded = true)
    {
        if (rewarded)
        {
            educationData.customUpgradeHumanSpeed(_freeUpgradeLevel);
            ChannelManager.Instance.TrackingSpeedUpUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _humanData.speedLevel, EducationNode.Instance.mainData.currentEventData.id);
            AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
        }
    }

    private void upgradeHumanOutputAd(bool rewarded = true)
    {
        if (rewarded)
        {
            educationData.customUpgradeHumanOutput(_freeUpgradeLevel);
            ChannelManager.Instance.TrackingOutputUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _humanData.outputLevel, EducationNode.Instance.mainData.currentEventData.id);
            AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
        }
    }

    private void upgradeHumanExtraCountAd(bool rewarded = true)
    {
        if (rewarded)
        {
            educationData.customUpgradeHumanExtraCount(_freeUpgradeLevel);
            ChannelManager.Instance.TrackingExtraCountUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _humanData.extraCountLevel, EducationNode.Instance.mainData.currentEventData.id);
            AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
        }
    }

    private void upgradeDisasterSkill(bool rewarded = true)
    {
        if (rewarded)
        {
            // Disaster upgrades pass the disaster data itself, and their tracking call adds the
            // disaster id.
            educationData.upgradeDisasterSkill(_disasterData, _freeUpgradeLevel);
            ChannelManager.Instance.TrackingDisasterSkillUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _disasterData.skillData.level, EducationNode.Instance.mainData.currentEventData.id, _disasterData.id);
            AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
        }
    }

    private void upgradeDisasterSpeed(bool rewarded = true)
    {
        if (rewarded)
        {
            educationData.upgradeDisasterSpeed(_disasterData, _freeUpgradeLevel);
            ChannelManager.Instance.TrackingDisasterSpeedUpUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _disasterData.speedData.level, EducationNode.Instance.mainData.currentEventData.id, _disasterData.id);
            AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
        }
    }
}

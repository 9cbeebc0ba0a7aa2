/*
 * Shows the level-up reward popup. Closing it grants the base gold and advances the level. The ad
 * button grants the gold times a configured multiplier, either after a rewarded video or directly
 * when ads were removed. Reward paths go through getAdReward, which sets _getReward so
 * CloseBtnEvent plays the gold animation and haptic feedback. CloseBtnEvent also clears
 * educationNode.popupLevelupWindow on every close.
 */
using ButtonUI;
using EducationUI;
using FairyGUI;
using GameSDK;

// 过关弹窗
public class LevelUpWindow : PopupWindow<LevelUpUI.LevelUpRewardMainNode>
{
    private BaseUISource _uiSource;
    private bool _getReward;
    private double _levelUpAdGoldCF;

    public LevelUpWindow()
    {
        _uiSource = new BaseUISource(true, new string[] { "LevelUpUI" });
        AddUISource(_uiSource);
        PackageName = "LevelUpUI";
        ResourceName = "LevelUpRewardMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        // Cached once, so the button title and the reward use the same multiplier.
        _levelUpAdGoldCF = educationData.userData.Config.levelUpAdGoldCF;

        // Stamps the level-up moment with NTPManager's time.
        educationData.levelupTime = NTPManager.Instance.time;

        AdButton btn = mainNode.adapterNode.mainNode.doubleBtn as AdButton;
        mainNode.adapterNode.mainNode.doubleBtn.onClick.Add(adBtnEvent);
        reloadCostGemView();
        reloadAdBtnStatus();
        if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
        {
            btn.status.selectedIndex = 1;
        }
        else
        {
            btn.status.selectedIndex = 0;
        }
        mainNode.adapterNode.mainNode.adStatus.selectedIndex = 0;
        mainNode.adapterNode.closeBtnAni.Play();
        mainNode.adapterNode.closeButton1.onClick.Add(closeLevelUpEvent);

        // Shows the level the player is about to reach, one above the current userLevel.
        mainNode.adapterNode.mainNode.titleLabel3.text = string.Format(Common.LocalizedStringForKey("Lv.{0}", true), educationData.userData.userLevel + 1);
    }

    private void closeLevelUpEvent()
    {
        getAdReward(false);
        CloseBtnEvent();
    }

    private void reloadAdBtnStatus(GameLib.NotificationCenter.NotificationMessage msg = null)
    {
        // For example, base gold 1000 and multiplier 3 give a title of X3 with 3000.
        double adGold = educationData.getLevelUpGetGold() * _levelUpAdGoldCF;

        mainNode.adapterNode.mainNode.doubleBtn.title = string.Format(Common.LocalizedStringForKey("get X{0} {1}", true), _levelUpAdGoldCF, ObjectConvert.toMPString(adGold));
    }

    private void playAdResult(bool rewarded)
    {
        // Refreshes the title even when the ad was not completed.
        reloadAdBtnStatus();
        if (rewarded)
        {
            getAdReward(true);
            CloseBtnEvent();
            AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "levelup");
        }
    }

    private void getAdReward(bool promote)
    {
        double gold = 0;
        if (promote)
        {
            // Gold is computed from the state before upgradeLevel is called below.
            gold = educationData.getLevelUpGetGold() * _levelUpAdGoldCF;
        }
        else
        {
           gold = educationData.getLevelUpGetGold();
        }

        educationData.upgradeLevel(0);
        educationData.outputAddGold(gold, false, true);
        _getReward = true;
    }

    private void reloadCostGemView()
    {
    }

    private void adBtnEvent()
    {
        if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
        {
            getAdReward(true);
            CloseBtnEvent();
        }
        else
        {
            EducationNode.Instance.playRewardedVideoAd(playAdResult);
            ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_levelup_click", EducationNode.Instance.mainData.currentEventData.id);
        }
    }

    private void costGemEvent()
    {
        getAdReward(false);
        if (EducationNode.Instance != null)
        {
            EducationNode.Instance.playInterstitialAd();
        }
        CloseBtnEvent();
    }

    private void gemBtnEvent()
    {
        // costGem returns whether the gems were spent; only then are the base reward granted and
        // an interstitial shown.
        if (educationNode.costGem(educationData.userData.Config.levelUpGem))
        {
            costGemEvent();
        }
    }

    public override void CloseBtnEvent()
    {
        educationNode.popupLevelupWindow = false;
        if (_getReward)
        {
            EducationNode.Instance.runGoldAnimation();
            TapticEngine.TriggerError();
        }

        base.CloseBtnEvent();
    }
}

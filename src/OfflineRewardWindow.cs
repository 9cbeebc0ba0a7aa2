/*
 * Popup that pays out offline-earned gold, with an ad-based multiplier button and a gem-rate
 * button. The constructor stores the amounts. OnInit wires both buttons, labels them with amounts
 * and switches the ad UI depending on whether ads were removed. Each button path sets _rate and
 * then goes through CloseBtnEvent, which pays _addGold * _rate, zeroes the offline values in
 * OfflineDataHandler, may queue an AdAutoWindow and then runs the base close.
 */
using DG.Tweening;
using FairyGUI;
using OfflineRewardUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using EducationUI;
using GameLib.NotificationCenter;

public class OfflineRewardWindow : PopupWindow<OfflineRewardMainNode>
{
    private BaseUISource _uiSource;
    private double _addGold, _originAddGold;
    private int _resourceGoldKey;

    private ObjectKeyCount _costKeyCount;

    private OfflineRewardTripleUPButton _tripleBtn;
    private ButtonUI.AdButton _doubleBtn;
    private float _rate;

    public OfflineRewardWindow(double originAddGold, double addGold, int resourceGoldKey)
    {
        _uiSource = new BaseUISource(true, "OfflineRewardUI");
        AddUISource(_uiSource);
        Debug.Log("_originAddGold " + originAddGold);
        Debug.Log("_resourceGoldKey " + resourceGoldKey);
        PackageName = "OfflineRewardUI";
        ResourceName = "OfflineRewardMainNode";
        _originAddGold = originAddGold;
        _addGold = addGold;
        _resourceGoldKey = resourceGoldKey;
    }

    public override void Dispose()
    {
        // Removes the same label that OnInit registered with addLoadingTips.
        Global.Instance.removeLoadingTips(mainNode.adapterNode.mainNode.loadingTispLabel);
        _uiSource.RemovePackage();
        base.Dispose();
    }


    protected override void OnInit()
    {
        base.OnInit();

        _tripleBtn = this.mainNode.adapterNode.mainNode.tripleBtn;
        _doubleBtn = this.mainNode.adapterNode.mainNode.doubleBtn as ButtonUI.AdButton;
        _doubleBtn.onClick.Add(adBtnEvent);
        _tripleBtn.onClick.Add(costGemEvent);


        // Called directly with null; the message argument is not read.
        reloadAdBtnStatus(null);
        // The triple button's label shows the base _addGold, not an amount multiplied by gemRate.
        mainNode.adapterNode.mainNode.tripleBtn.title = string.Format(Common.LocalizedStringForKey("get {0}", true), ObjectConvert.toMPString(_addGold));
        // adsRemoved also chooses the path in adBtnEvent, so this UI state matches whether a click
        // plays a video.
        if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
        {
            this.mainNode.adapterNode.mainNode.adStatus.selectedIndex = 0;
            _doubleBtn.status.selectedIndex = 1;
        }
        else
        {
            this.mainNode.adapterNode.mainNode.adStatus.selectedIndex = 1;
            _doubleBtn.status.selectedIndex = 0;
        }
        // A rate of 1 means a close through neither button still pays exactly _addGold.
        _rate = 1f;
        Global.Instance.addLoadingTips(mainNode.adapterNode.mainNode.loadingTispLabel);
    }


    void reloadAdBtnStatus(NotificationMessage msg = null)
    {
        // For example, an adsRate of 2 with _addGold 1500 shows 3000 on the button.
        double doubleBonus = DataHandler<OfflineDataHandler>.Instance.offlineConfig.adsRate * _addGold;
        mainNode.adapterNode.mainNode.doubleBtn.title = string.Format(Common.LocalizedStringForKey("get X{0} {1}", true), DataHandler<OfflineDataHandler>.Instance.offlineConfig.adsRate, ObjectConvert.toMPString(doubleBonus));
    }

    private void playAdResult(bool rewarded)
    {


        // An unrewarded result leaves the window open and _rate unchanged.
        if (rewarded)
        {
            _rate = DataHandler<OfflineDataHandler>.Instance.offlineConfig.adsRate;
            AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "offline_earnings");
            CloseBtnEvent();
        }
    }

    void adBtnEvent()
    {
        if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
        {
            // With ads removed, the multiplier is granted without playing a video.
            _rate = DataHandler<OfflineDataHandler>.Instance.offlineConfig.adsRate;
            CloseBtnEvent();
        }
        else
        {
            EducationNode.Instance.playRewardedVideoAd(playAdResult);
            GameSDK.ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_offline_click",EducationNode.Instance.mainData.currentEventData.id);
        }
    }



    void costGemEvent()
    {
        _rate = DataHandler<OfflineDataHandler>.Instance.offlineConfig.gemRate;
        CloseBtnEvent();
    }

    public override void CloseBtnEvent()
    {
        // Payment happens before the stored offline values are zeroed; for example, _addGold 1000
        // at _rate 3 adds 3000.
        EducationNode.Instance.mainData.outputAddGold(_addGold * _rate, false, true);
        DataHandler<OfflineDataHandler>.Instance.offlineAddGold = 0;
        DataHandler<OfflineDataHandler>.Instance.originOfflineAddGold = 0;
        DataHandler<OfflineDataHandler>.Instance.resourceGoldKey = 0;
        EducationNode.Instance.runGoldAnimation();
        TapticEngine.TriggerError();

		// When unlockAdTapHouse is set, an AdAutoWindow without its popup animation is handed to
		// PopupManager before this window's base close runs.
		if (educationData.unlockAdTapHouse) {
			AdAutoWindow adAutoWindow = new AdAutoWindow ();
			adAutoWindow.HadPopupAni = false;
			SingletonData<PopupManager>.Instance.ShowWindow(adAutoWindow);
		}
		
        base.CloseBtnEvent();
    }
}

/*
 * Popup offering a rewarded ad that triggers the ad effect held in DisasterData.ad. It has two
 * variants, DURATION (speed-up) and ACTIVE (skill), and each gets its own texts and tracking
 * names. OnInit sets ad.needUpdate to false while the popup is open, and CloseBtnEvent sets it
 * back to true before closing. A rewarded ad goes through playAdResult, which tracks the ad,
 * triggers the effect and closes the popup. The gem path does the same after costGem succeeds, but
 * its button is hidden.
 */
using AdDisasterUI;
using FairyGUI;
using UnityEngine;

public class AdDisasterWindow : PopupWindow<AdDisasterUI.AdDisasterMainNode>
{
    private BaseUISource _uiSource;
    private DisasterData _disasterData;

    public AdDisasterWindow(DisasterData disasterData) : base()
    {
        _uiSource = new BaseUISource(true, new string[] { "AdDisasterUI" });
        AddUISource(_uiSource);
        PackageName = "AdDisasterUI";
        ResourceName = "AdDisasterMainNode";

        // Kept for the window's lifetime; OnInit, both button handlers, playAdResult and
        // CloseBtnEvent all read ad from it.
        _disasterData = disasterData;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        mainNode.adapterNode.mainNode.freeBtn.onClick.Add(freeBtnEvent);

        // "DisasterAll" is used as a format string whose first placeholder receives the localized
        // object title.
        string objectTitle = string.Format(Common.LocalizedStringForKey("DisasterAll"), Common.LocalizedStringForKey(_disasterData.objectConfig.Title));
        // An AD_TYPE other than these two leaves the title label and button text as the package
        // defines them.
        if (_disasterData.ad.type == DisasterAD.AD_TYPE.DURATION)
        {
            mainNode.adapterNode.mainNode.titleDescLabel.text = objectTitle + "\n" + Common.LocalizedStringForKey("DisasterAdSpeedupName");
            // Both variants append ad.duration, truncated to whole seconds, after the
            // "DisasterAdDesc" text.
            mainNode.adapterNode.mainNode.freeBtn.text = Common.LocalizedStringForKey("DisasterAdDesc") + DateTimeFormatter.Default.GetFormatString((int)_disasterData.ad.duration);
        }
        else if (_disasterData.ad.type == DisasterAD.AD_TYPE.ACTIVE)
        {
            mainNode.adapterNode.mainNode.titleDescLabel.text = objectTitle + "\n" + Common.LocalizedStringForKey("DisasterAdSkillName");
            mainNode.adapterNode.mainNode.freeBtn.text = Common.LocalizedStringForKey("DisasterAdDesc") + DateTimeFormatter.Default.GetFormatString((int)_disasterData.ad.duration);
        }

        ButtonUI.GemButton gemBtn = mainNode.adapterNode.mainNode.gemBtn as ButtonUI.GemButton;
        gemBtn.text = Common.LocalizedStringForKey("unlock");
        gemBtn.countLabel.text = _disasterData.ad.gem.toMPString();
        gemBtn.onClick.Add(gemBtnEvent);
        gemBtn.visible = false;

        // Paired with CloseBtnEvent, which restores true when the popup closes.
        _disasterData.ad.needUpdate = false;
    }

    public override void CloseBtnEvent()
    {
        // Restored before the base close, so the flag comes back on every path through this
        // method, including the gem and ad rewards, which both end here.
        _disasterData.ad.needUpdate = true;
        base.CloseBtnEvent();
    }

    private void freeBtnEvent()
    {
        // The ad starts before tracking. The tracked event name depends on the variant, and a
        // warning haptic follows.
        EducationUI.EducationNode.Instance.playRewardedVideoAd(playAdResult);
        if (_disasterData.ad.type == DisasterAD.AD_TYPE.DURATION)
        {
            GameSDK.ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId,"ad_disaster_speedup_click", EducationUI.EducationNode.Instance.mainData.currentEventData.id);
        }
        else if (_disasterData.ad.type == DisasterAD.AD_TYPE.ACTIVE)
        {
            GameSDK.ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId,"ad_disaster_skill_click", EducationUI.EducationNode.Instance.mainData.currentEventData.id);
        }
        TapticEngine.TriggerWarning();
    }

    private void gemBtnEvent()
    {
        if (educationNode.costGem(_disasterData.ad.gem))
        {
            // The effect is triggered before CloseBtnEvent, which also restores ad.needUpdate.
            _disasterData.ad.trigger();
            CloseBtnEvent();
        }
    }

    /// <summary>
    /// A true result triggers the effect for any type, but tracking is sent only for DURATION or
    /// ACTIVE.
    /// </summary>
    private void playAdResult(bool rewarded = true)
    {
        if (rewarded)
        {
            if (_disasterData.ad.type == DisasterAD.AD_TYPE.DURATION)
            {
                AdsManager.TrackingAds(EducationUI.EducationNode.Instance.mainData.currentEventData.id, "disasterspeedup");
            }
            else if (_disasterData.ad.type == DisasterAD.AD_TYPE.ACTIVE)
            {
                AdsManager.TrackingAds(EducationUI.EducationNode.Instance.mainData.currentEventData.id, "disasterskill");
            }
            _disasterData.ad.trigger();
            CloseBtnEvent();
        }
    }
}

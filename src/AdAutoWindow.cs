/*
 * Popup for the tap-house feature. It grants the feature's reward through
 * educationData.tapHouseData.updateCount(true) after a rewarded ad, during guide step 5, or after
 * a gem payment. The constructor registers the "AdAutoUI" package. OnInit wires the buttons and
 * picks the ad button's status. OnUpdate redraws the button label and both progress bars about
 * once a second through updateBar. Dispose releases the package before the base window is
 * disposed.
 */
using AdAutoUI;
using FairyGUI;
using UnityEngine;

public class AdAutoWindow : PopupWindow<AdAutoUI.AdAutoMainNode>
{
    private BaseUISource _uiSource;
    private ButtonUI.AdButton _adBtn;
    private float _currentDelay;
    /// <summary>
    /// Seconds between refreshes; OnUpdate adds Time.deltaTime to _currentDelay until it reaches
    /// this value.
    /// </summary>
    private float _delay = 1;
    public AdAutoWindow() : base()
    {
        _uiSource = new BaseUISource(true, new string[] { "AdAutoUI" });
        AddUISource(_uiSource);
        PackageName = "AdAutoUI";
        ResourceName = "AdAutoMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit(); 

        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("AutoClickHouse");

        _adBtn = mainNode.adapterNode.mainNode.freeBtn as ButtonUI.AdButton;
        _adBtn.onClick.Add(freeBtnEvent);
        // Status 1 is chosen when ads are removed or any guide is running, otherwise 0;
        // freeBtnEvent makes the same choice again after the guide-5 step, but there it checks
        // only adsRemoved.
        if (DataHandler<ShopDataHandler>.Instance.adsRemoved || DataHandler<GuideDataHandler>.Instance.IsGuiding)
        {
            _adBtn.status.selectedIndex = 1;
        }
        else
        {
            _adBtn.status.selectedIndex = 0;
        }

        // Fills the label and bars at once, so the window does not show stale values until the
        // first one-second tick in OnUpdate.
        updateBar();

        ButtonUI.GemButton gemBtn = mainNode.adapterNode.mainNode.gemBtn as ButtonUI.GemButton;
        gemBtn.text = mainNode.adapterNode.mainNode.freeBtn.text;
        gemBtn.countLabel.text = educationData.tapHouseData.config.gem.toMPString();

        gemBtn.onClick.Add(gemBtnEvent);
        // The gem button is wired and labelled, then hidden, so players cannot reach gemBtnEvent
        // through this window.
        gemBtn.visible = false;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The counter is reset to 0 rather than reduced by _delay, so leftover time is dropped;
        // with 0.4 s frames it reads 0.4, 0.8, 1.2, then refreshes and starts again from 0.
        _currentDelay += Time.deltaTime;
        if (_currentDelay >= _delay)
        {
            _currentDelay = 0;
            updateBar();
        }
    }

    private void updateBar()
    {
        // nextTime is divided by 60 and truncated, so 150 becomes 2 and the label shows the
        // localized words around "2".
        mainNode.adapterNode.mainNode.freeBtn.title = string.Format("{0} {1} {2}", Common.LocalizedStringForKey("Get"), (int)(educationData.tapHouseData.nextTime / 60), Common.LocalizedStringForKey("Mins"));

        // Both percent fields are scaled by 100 for the bars, so 0.35 shows as 35.
        mainNode.adapterNode.mainNode.barNode1.value = educationData.tapHouseData.nextPercent *100;

        mainNode.adapterNode.mainNode.barNode2.value = educationData.tapHouseData.percent*100;
        // remainTime is truncated to whole seconds before ClockMinute formats it.
        mainNode.adapterNode.mainNode.barNode2.titleLabel.text = DateTimeFormatter.ClockMinute.GetFormatString((int)educationData.tapHouseData.multipleData.remainTime);
    }

    private void freeBtnEvent()
    {
        // While guide step 5 is active, the reward is granted straight away with no ad. The
        // notification lets the guide react to the tap.
        if (DataHandler<GuideDataHandler>.Instance.IsGuide5)
        {
            educationData.tapHouseData.updateCount(true);
            GuideDataHandler.PostNotification("AdAutoTouchNotification", null, null);

            if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
            {
                _adBtn.status.selectedIndex = 1;
            }
            else
            {
                _adBtn.status.selectedIndex = 0;
            }
        }
        else
        {
            // The reward arrives later through playAdResult. The click is tracked at once, whether
            // or not the ad finishes.
            EducationUI.EducationNode.Instance.playRewardedVideoAd(playAdResult);
            GameSDK.ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId,"ad_tap_house_click", EducationUI.EducationNode.Instance.mainData.currentEventData.id);
        }
    }

    private void gemBtnEvent()
    {

        // costGem's result gates the reward, so a failed payment grants nothing.
        if (educationNode.costGem(educationData.tapHouseData.config.gem))
        {
            educationData.tapHouseData.updateCount(true);
        }
    }

    /// <summary>
    /// Only a true result grants the reward and sends ad tracking; false leaves the data unchanged.
    /// </summary>
    private void playAdResult(bool rewarded = true)
    {
        if (rewarded)
        {
            educationData.tapHouseData.updateCount(true);
            AdsManager.TrackingAds(EducationUI.EducationNode.Instance.mainData.currentEventData.id, "taphouse");
        }
    }
}

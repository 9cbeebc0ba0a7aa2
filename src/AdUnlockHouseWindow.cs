/*
 * Offers to unlock a house by watching a rewarded video ad; a gem-priced unlock button is also set
 * up but hidden in OnInit. The house data comes from the constructor. A rewarded ad or a
 * successful gem payment calls educationData.unlockHouse and closes the window.
 */
using EducationUI;
using FairyGUI;
using GameSDK;

public class AdUnlockHouseWindow : PopupWindow<AdUnlockHouseUI.AdUnlockHouseMainNode>
{
    private BaseUISource _uiSource;
    private float _currentDelay;
    private float _delay;
    private HouseData _houseData;

    public AdUnlockHouseWindow(HouseData houseData)
    {
        _uiSource = new BaseUISource(true, new string[] { "AdUnlockHouseUI" });
        AddUISource(_uiSource);
        PackageName = "AdUnlockHouseUI";
        ResourceName = "AdUnlockHouseMainNode";
        _houseData = houseData;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        // States the house's gold unlock price, formatted by ObjectConvert.toMPString.
        mainNode.adapterNode.mainNode.needLabel.text = string.Format(Common.LocalizedStringForKey("YOU NEED {0} GOLD COINS", true), ObjectConvert.toMPString(_houseData.config.unlock.gold));
        mainNode.adapterNode.mainNode.freeBtn.onClick.Add(freeBtnEvent);
        ButtonUI.GemButton gemButton = mainNode.adapterNode.mainNode.gemBtn as ButtonUI.GemButton;
        gemButton.text = Common.LocalizedStringForKey("unlock", true);
        gemButton.countLabel.text = ObjectConvert.toMPString(_houseData.config.unlock.gem);
        gemButton.onClick.Add(gemBtnEvent);
        // Hidden after setup; its text, price and click handler stay attached.
        gemButton.visible = false;
    }

    private void freeBtnEvent()
    {
        EducationNode.Instance.playRewardedVideoAd(playAdResult);
        ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_unlock_house_click", EducationNode.Instance.mainData.currentEventData.id);
    }

    private void gemBtnEvent()
    {
        // costGem returns whether the payment went through; when it fails, nothing is unlocked and
        // the window stays open.
        if (educationNode.costGem(_houseData.config.unlock.gem))
        {
            educationData.unlockHouse(_houseData);
            CloseBtnEvent();
        }
    }

    private void playAdResult(bool rewarded)
    {
        // An unrewarded ad leaves the window open; on reward the ad view is tracked before the
        // unlock is applied.
        if (rewarded)
        {
            AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "unlockhouse");
            educationData.unlockHouse(_houseData);
            CloseBtnEvent();
        }
    }
}

/*
 * Presents a reward popup that extends the current event task's expiry time. A plain close adds
 * the base amount. A rewarded ad, or a press after ads were removed by purchase, adds the base
 * amount times an ads rate. _getAdReward records whether the boosted reward was given, and the
 * overridden CloseBtnEvent grants the base reward only when it was not, so one extension is
 * applied per close. Closing animates the window shrinking into the top bar's alibaba node.
 */
using DG.Tweening;
using EducationUI;
using FairyGUI;
using GameSDK;
using Spine.Unity;
using UnityEngine;

public class EventAlibabaWindow : PopupWindow<EventAlibabaUI.EventAlibabaMainNode>
{
    private BaseUISource _uiSource;
    private bool _getAdReward;
    private SkeletonAnimation _effectSa;

    public EventAlibabaWindow()
    {
        _uiSource = new BaseUISource(true, new string[] { "EventAlibabaUI" });
        AddUISource(_uiSource);
        PackageName = "EventAlibabaUI";
        ResourceName = "EventAlibabaMainNode";
        CanAppQuit = false;
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        mainNode.adapterNode.closeButton.onClick.Add(CloseBtnEvent);
        mainNode.adapterNode.mainNode.freeBtn.onClick.Add(adBtnEvent);

        mainNode.adapterNode.mainNode.titleLabel1.text = Common.LocalizedStringForKey("死神的奖赏", true);
        mainNode.adapterNode.mainNode.titleLabel.text = Common.LocalizedStringForKey("新的世界，让我助你一臂之力。", true);
        mainNode.adapterNode.mainNode.freeBtn.text = Common.LocalizedStringForKey("想要更爽3分钟！", true);
        // Requires at least one event task disaster; the first one's id picks the icon.
        DisasterData disasterData = educationData.eventTaskDisasterDatas[0];
        string icon = string.Format("ui://EducationUI/EventCountIcon{0}", disasterData.id);
        mainNode.adapterNode.mainNode.disasterNode.icon = icon;

        // Status 1 marks the button for players who removed ads, whose press skips the video.
        if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
        {
            mainNode.adapterNode.mainNode.freeBtn.status.selectedIndex = 1;
        }
        else
        {
            mainNode.adapterNode.mainNode.freeBtn.status.selectedIndex = 0;
        }
    }

    public override void CloseBtnEvent()
    {
        getReward();
        base.CloseBtnEvent();
    }

    protected override void OnShown()
    {
        base.OnShown();
    }

    protected override void NormalDoHideAnimation()
    {
        EventAlibabaUI.EventAlibabaMainNode node = mainNode;
        // Centre of the target node in its parent's space, e.g. xy (100, 20) and size (60, 40)
        // give (130, 40), then converted into this window's space.
        Vector2 alibabaPosition = educationNode.topNode.alibabaNode.xy + educationNode.topNode.alibabaNode.size / 2;
        Vector2 targetPosition = educationNode.topNode.alibabaNode.parent.TransformPoint(alibabaPosition, node);
        // Scale to zero and the move run together for a third of a second. CloseAndDispose runs
        // after both, and batching is invalidated each frame so the moving window redraws.
        node.CreateSequence(true).Append(node.DoTweenScale(Vector2.zero, 1.0f / 3f, true).SetEase(Ease.OutSine)).Join(node.DoTweenMove(targetPosition, 1.0f / 3f, true)).AppendCallback(delegate
        {
            CloseAndDispose();
        }).OnUpdate(delegate
        {
            InvalidateBatchingState();
        });
    }

    private void adBtnEvent()
    {
        // With ads removed, the boosted reward is granted at once; getAdReward sets the flag
        // before CloseBtnEvent, so the base reward is skipped.
        if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
        {
            getAdReward(true);
            CloseBtnEvent();
        }
        else
        {
            EducationNode.Instance.playRewardedVideoAd(playAdResult);
            ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_eventalibaba_click", EducationNode.Instance.mainData.currentEventData.id);
        }
    }

    private void getAdReward(bool rewarded)
    {
        _getAdReward = rewarded;
        if (_getAdReward)
        {
            float time = educationData.currentEventData.taskData.config.Reward.Time;
            float adsRate = educationData.currentEventData.taskData.config.Reward.AdsRate;
            // For example, Time 60 and AdsRate 3 extend the expiry by 180.
            educationData.updateEventTaskExpireTime(time * adsRate);
            AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "eventalibaba");
        }
    }

    private void getReward()
    {
        if (!_getAdReward)
        {
            float time = educationData.currentEventData.taskData.config.Reward.Time;
            educationData.updateEventTaskExpireTime(time);
        }
    }

    private void playAdResult(bool rewarded)
    {
        if (rewarded)
        {
            getAdReward(rewarded);
            CloseBtnEvent();
        }
    }
}

/*
 * Fake rewarded-video placement that behaves like the test interstitial. A request succeeds at
 * once, and a shown ad ends three seconds later with a rewarded result, after which the next ad is
 * preloaded.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib.NotificationCenter;
public class AdTestRewardVideo : AdPlacement
{
    public override void InitData(string placementId)
    {
        base.InitData(placementId);
        type = AdsType.RewardedVideo;
    }

    public override void OnDestroy()
    {
        FairyGUI.Timers.inst.Remove(PlayAdFinished);
        base.OnDestroy();
    }
    protected override void DoRequestVideoAd()
    {
        base.DoRequestVideoAd();
        RequestAdWithResult(true);
    }
    protected override bool DoShowVideoAd()
    {
        GameSoundManager.playAds();
        // Returning true makes ShowVideoAd set playStatus to Show, which PlayAdFinished checks
        // before it reports a reward.
        FairyGUI.Timers.inst.Add(3, 1, PlayAdFinished);
        GameLib.NotificationCenter.NotificationCenter.Default.Post("NetworkLoading", null, true, false);
        return base.DoShowVideoAd();
    }


    public void PlayAdFinished(object param = null)
    {
        Debug.Log("Test PlayAdFinished");
        if (playStatus == AdsPlayStatus.Show)
        {
            PlayAdWithResult(true);
        }
        GameLib.NotificationCenter.NotificationCenter.Default.Post("NetworkLoading", null, false, false);
        // Runs even when no reward was reported, so the slot always returns to a loaded state.
        ScheduleRequestVideoAd();
    }

}

/*
 * Guide step whose only added action is sending the guide1_end tracking scene on StepEnd.
 */
using UnityEngine;

public class Guide1GuideStep7 : NPCGuideStep
{
    public override void StepEnd()
    {
        base.StepEnd();

        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide1_end");
    }
}

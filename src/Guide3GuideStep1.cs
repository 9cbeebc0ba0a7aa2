/*
 * First step of guide 3; its only added action is sending the guide3_begin tracking scene from
 * StepProcess with the current user id.
 */
using UnityEngine;


public class Guide3GuideStep1 : NPCGuideStep
{
    public override void Start()
    {
        base.Start();
    }

    public override void StepProcess()
    {
        base.StepProcess();
        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide3_begin");
    }

    public override void StepComplete()
    {
        base.StepComplete();
    }
}

/*
 * Records a begin-stage tracking event for the current user once the step enters processing.
 */
using UnityEngine;

public class Guide8GuideStep1 : NPCGuideStep {
    public override void StepProcess()
    {
        base.StepProcess();
        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide8_begin");
    }
}

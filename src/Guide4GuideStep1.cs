/*
 * This step has no target of its own; entering the process stage only records a begin-stage
 * tracking event for the current user.
 */
using UnityEngine;

public class Guide4GuideStep1 : NPCGuideStep {
	public override void Start() {
        base.Start();
	}

	public override void StepProcess ()
	{
		base.StepProcess ();

        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide4_begin");
    }

	public override void StepComplete () {
		base.StepComplete ();
	}
}

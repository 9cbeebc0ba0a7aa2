/*
 * Tracks a tap-stage event. If the bottom menu already shows index 1, the step completes at once.
 * Otherwise it sizes the guide node to a square centred on the first tab button and passes both to
 * the base gesture setup.
 */
using UnityEngine;
using EducationUI;

public class Guide3GuideStep2 : NPCGuideStep {
	public override void Start() {
        base.Start();
	}

	public override void StepProcess ()
	{
		base.StepProcess ();

        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide3_tap");
        EducationNode education = EducationNode.Instance;
		if (education.bottonNode.currentMenuIndex == 1) {
			this.StepComplete ();
			return;
		}
        EducationUI.TabBtn btn = education.bottonNode.tabBtn1;
        // Centre of the tab, mapped from its parent into the education node's coordinate space.
        Vector2 point = btn.parent.TransformPoint(btn.xy + btn.size * 0.5f, education);
        float wh = btn.size.x * 1.5f;
        education.guideNode.size = new Vector2(wh, wh);
        education.guideNode.xy = point - education.guideNode.size * 0.5f;
        base.SetGestures(btn, btn, education.guideNode, null);
    }

	public override void StepComplete () {
		base.StepComplete ();
	}
}

/*
 * Tracks an end-stage event and points the guide at the icon of event cell 1 in the bottom menu.
 * If that cell is absent, the whole guide ends through StepEnd rather than waiting on a missing
 * target.
 */
using UnityEngine;
using EducationUI;

public class Guide3GuideStep3 : NPCGuideStep {
	public override void Start() {
        base.Start();
	}

	public override void StepProcess ()
	{
		base.StepProcess ();

        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide3_end");
		EducationNode education = EducationNode.Instance;
		MenuCellNode node = education.bottonNode.getEventCellNode(1);
		if (node == null) {
			this.StepEnd();
			return;
		}
		FairyGUI.GLoader iconNode = node.node.iconNode;
		Vector2 point = iconNode.parent.TransformPoint (iconNode.xy + iconNode.size * 0.5f, education);
		// The highlight is a square 1.5 times the icon width, so a 60-wide icon gives a 90 by 90
		// guide node.
		float wh = iconNode.size.x * 1.5f;
		education.guideNode.size = new Vector2(wh, wh);
		education.guideNode.xy = point - education.guideNode.size * 0.5f;
		base.SetGestures (iconNode, iconNode, education.guideNode, null);
	}

	public override void StepComplete () {
		base.StepComplete ();
	}
}

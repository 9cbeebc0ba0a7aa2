/*
 * Highlights the icon of the DisasterOutput cell in the bottom menu and logs the end-stage
 * tracking event whenever the step ends. That includes the early end taken when the cell cannot be
 * found. Touch events are reported as not allowed.
 */
using UnityEngine;
using EducationUI;

public class Guide8GuideStep3 : NPCGuideStep {
	public override void Start() {
        base.Start();
	}

	public override void StepProcess ()
	{
		base.StepProcess ();

		EducationNode education = EducationNode.Instance;
		MenuCellNode node = education.bottonNode.getCellNode(MenuCellNodeType.DisasterOutput);
		if (node == null) {
			this.StepEnd();
			return;
		}
		FairyGUI.GLoader iconNode = node.node.iconNode;
		Vector2 point = iconNode.parent.TransformPoint (iconNode.xy + iconNode.size * 0.5f, education);
		float wh = iconNode.size.x * 1.5f;
		education.guideNode.size = new Vector2(wh, wh);
		education.guideNode.xy = point - education.guideNode.size * 0.5f;
		base.SetGestures (iconNode, iconNode, education.guideNode, null);
	}

	public override bool CanTouchEvent ()
	{
		return false;
	}

	public override void StepEnd ()
	{
		GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide8_end");
		base.StepEnd();
	}
}

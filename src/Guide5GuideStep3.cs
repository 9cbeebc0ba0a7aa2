/*
 * Highlights the icon of the AdTapHouse cell in the bottom menu with a square guide node 1.5 times
 * the icon width. If no such cell exists, the guide ends. Touch events are reported as not
 * allowed.
 */
using UnityEngine;
using EducationUI;

public class Guide5GuideStep3 : NPCGuideStep {
    public override void Start()
    {
		base.Start ();
    }

	public override void StepProcess ()
	{
		base.StepProcess ();

		EducationNode education = EducationNode.Instance;
		MenuCellNode node = education.bottonNode.getCellNode(MenuCellNodeType.AdTapHouse);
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
}

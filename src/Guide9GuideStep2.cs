/*
 * Completes at once when bottom menu index 4 is current. Otherwise it highlights the fourth tab
 * with a square guide node 1.5 times the tab width, centred on it. Touch events are reported as
 * not allowed.
 */
using UnityEngine;
using EducationUI;

public class Guide9GuideStep2 : NPCGuideStep {
	public override void Start() {
        base.Start();
	}

	public override void StepProcess ()
	{
		base.StepProcess ();

		EducationNode education = EducationNode.Instance;
		if ( education.bottonNode.currentMenuIndex == 4) {
			this.StepComplete();
			return;
		}
		EducationUI.TabBtn btn = education.bottonNode.tabBtn4;
		Vector2 point = btn.parent.TransformPoint(btn.xy + btn.size * 0.5f, education);
		float wh = btn.size.x * 1.5f;
		education.guideNode.size = new Vector2(wh, wh);
		education.guideNode.xy = point - education.guideNode.size * 0.5f;
		base.SetGestures (btn, btn, education.guideNode, null);
	}

	public override bool CanTouchEvent ()
	{
		return false;
	}
}

/*
 * Points the guide at the second bottom tab, completing at once if menu index 2 is already
 * current. The guide node is a square 1.5 times the tab width, centred on the tab. Touch events
 * are reported as not allowed for this step.
 */
using UnityEngine;
using EducationUI;

public class Guide5GuideStep2 : NPCGuideStep {
	public override void Start() {
        base.Start();
	}

	public override void StepProcess ()
	{
		base.StepProcess ();

        EducationNode education = EducationNode.Instance;
        if (education.bottonNode.currentMenuIndex == 2) {
            this.StepComplete();
            return;
        }
        EducationUI.TabBtn btn = education.bottonNode.tabBtn2;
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

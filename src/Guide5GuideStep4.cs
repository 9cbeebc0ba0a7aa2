/*
 * Points at the free button of the ad window on top of the popup stack, using a guide node only
 * 0.7 times the button width. It logs the end-stage tracking event whenever the step ends.
 */
using UnityEngine;
using EducationUI;

public class Guide5GuideStep4 : NPCGuideStep {
	public override void Start() {
        base.Start();
	}

	public override void StepProcess ()
	{
		base.StepProcess ();
		AdAutoWindow win = SingletonData<PopupManager>.Instance.GetTopWindow () as AdAutoWindow;
		// If another window is on top, or none is, the guide ends here; the end event is still
		// logged through the StepEnd override.
		if (win == null) {
			this.StepEnd();
			return;
		}
		EducationNode education = EducationNode.Instance;
		FairyGUI.GButton btn = win.mainNode.adapterNode.mainNode.freeBtn;
		Vector2 point = btn.parent.TransformPoint(btn.xy + btn.size * 0.5f, education);
		float wh = btn.size.x * 0.7f;
		education.guideNode.size = new Vector2(wh, wh);
		education.guideNode.xy = point - education.guideNode.size * 0.5f;
		base.SetGestures (btn, btn, education.guideNode, null);
	}

	public override void StepEnd ()
	{
        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide5_end");
        base.StepEnd();
	}
}

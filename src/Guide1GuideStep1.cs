/*
 * First step of guide 1. On Start it hides the guide end button when the education node exists,
 * and StepProcess reports the guide1_begin tracking scene with the current user id.
 */
using UnityEngine;

public class Guide1GuideStep1 : NPCGuideStep
{
    public override void Start()
    {
        base.Start();
        EducationUI.EducationNode instance = EducationUI.EducationNode.Instance;
        if (instance != null)
        {
            // Guide1GuideStep5.StepEnd turns this button back on at the end of guide 1.
            instance.topNode.guideEndBtnStatus(false);
        }
    }

    public override void StepProcess()
    {
        base.StepProcess();
        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide1_begin");
    }

    public override void StepComplete()
    {
        base.StepComplete();
    }
}

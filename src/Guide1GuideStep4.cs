/*
 * Guide 1 step built around the first disaster. Start calls registerGuide on the disaster at index
 * 0, StepProcess sends the guide1_disaster tracking scene, and StepEnd calls removeRegisterGuide
 * on the same disaster.
 */
using UnityEngine;

public class Guide1GuideStep4 : NPCGuideStep
{
    public override void Start()
    {
        base.Start();
        // Requires unitMgr to already hold at least one disaster, and that disaster must be a
        // Disaster.
        var disaster = (Disaster)EducationUI.EducationNode.Instance.unitMgr.disasters[0];
        disaster.registerGuide();
    }

    public override void StepProcess()
    {
        base.StepProcess();
        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide1_disaster");
    }

    public override void StepEnd()
    {
        base.StepEnd();
        var gameInstance = EducationUI.EducationNode.Instance;
        // Skipped when the education node is gone, so ending the step after the scene closes
        // leaves the disaster list alone.
        if (gameInstance != null)
        {
            var disaster = (Disaster)gameInstance.unitMgr.disasters[0];
            disaster.removeRegisterGuide();
        }
    }
}

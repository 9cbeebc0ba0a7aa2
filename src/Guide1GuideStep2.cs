/*
 * Guide 1 step that waits for the player to tap the first house. After its text finishes, it
 * frames the house button with the guide node and sets gestures on the button. A
 * TouchHouseNotification then drives completion through HandlerComplete.
 */
using UnityEngine;
using GameLib.NotificationCenter;

public class Guide1GuideStep2 : NPCGuideStep
{
    public override void Start()
    {
        base.Start();
        NotificationCenter.Default.Register("TouchHouseNotification", this, (msg) =>
        {
            HandlerComplete();
        });
    }

    public override void StepProcess()
    {
        base.StepProcess();
        GameSDK.ChannelManager.Instance.TrackingScene(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "guide1_house");
    }

    public override void ShowTextEndEvent()
    {
        base.ShowTextEndEvent();

        var gameInstance = EducationUI.EducationNode.Instance;
        var touchCont = gameInstance.worldNode.houseBtn1;
        // The button's center is converted into EducationNode coordinates. The guide node becomes
        // a square 1.5 times the button width centered there; for example, width 80 gives a 120
        // square offset 60 left and 60 up from the center.
        var targetPoint = touchCont.parent.TransformPoint(touchCont.xy + touchCont.size * 0.5f, gameInstance);
        var guideSize = touchCont.size.x * 1.5f;
        gameInstance.guideNode.size = new Vector2(guideSize, guideSize);
        gameInstance.guideNode.xy = targetPoint - gameInstance.guideNode.size * 0.5f;

        SetGestures(touchCont, touchCont, gameInstance.guideNode);
    }

    public override bool CanTouchEvent()
    {
        return false;
    }

    void HandlerComplete()
    {
        // With texts, a tap on the last text (index Count - 1, e.g. 2 of 3) hides the guide layer
        // and finishes the step, while an earlier tap only finishes the current text. Without
        // texts, the step completes directly.
        if (_hadTexts)
        {
            if (_playTextIndex >= _textList.Count - 1)
            {
                Global.Instance.GuideLayer.visible = false;
                NPCTextFinishAndComplete();
            }
            else
            {
                NPCTextTouchFinish();
            }
        }
        else
        {
            StepComplete();
        }
    }
}

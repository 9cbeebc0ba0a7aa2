/*
 * First step of guide 2, prompting a tap on the level-up button in the top node. Once its text
 * ends, it sizes the guide node to 1.5 times the button width around the button's center and sets
 * gestures on the button. A TouchLevelBtnNotification then completes it through HandlerComplete,
 * and StepProcess adds nothing to the base.
 */
using UnityEngine;
using GameLib.NotificationCenter;


public class Guide2GuideStep1 : NPCGuideStep
{
    public override void Start()
    {
        base.Start();
        NotificationCenter.Default.Register("TouchLevelBtnNotification", this, (msg) =>
        {
            HandlerComplete();
        });
    }
    
    public override void StepProcess()
    {
        base.StepProcess();
    }

    public override void ShowTextEndEvent()
    {
        base.ShowTextEndEvent();

        var gameInstance = EducationUI.EducationNode.Instance;
        var touchCont = gameInstance.topNode.levelUpBtn;
        // The point is expressed in EducationNode coordinates before the guide node is placed, so
        // a button inside nested components still gets the right center.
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
        if (_hadTexts)
        {
            // Example: with 3 texts, a tap at index 2 hides the guide layer and completes the
            // step, while taps at index 0 or 1 only finish the current text.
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

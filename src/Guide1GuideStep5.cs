/*
 * Guide 1 step where the player taps the first disaster. StepProcess centers the guide node on the
 * disaster node, and after one second of UpdateStatus calls, taps on the guide mask are forwarded
 * to the disaster's guideToDoubleClick. A TouchDisasterNotification drives completion through
 * HandlerComplete. Both StepComplete and StepEnd call removeRegisterGuide, and StepEnd also turns
 * the guide end button back on.
 */
using System;
using UnityEngine;
using GameLib.NotificationCenter;

public class Guide1GuideStep5 : NPCGuideStep
{
    /// <summary>
    /// Number of seconds before mask taps are accepted.
    /// </summary>
    private float _delay = 1;
    private float _curDelay;
    private bool _canTouch;

    public override void Start()
    {
        base.Start();
        NotificationCenter.Default.Register("TouchDisasterNotification", this, (msg) =>
        {
            HandlerComplete();
        });
    }

    public override void StepProcess()
    {
        base.StepProcess();
        var gameInstance = EducationUI.EducationNode.Instance;

        var touchCont = gameInstance.unitMgr.disasters[0].node;
        // Unlike the house step, this uses the disaster node's own xy as the center, without
        // adding half its size.
        var targetPoint = touchCont.parent.TransformPoint(touchCont.xy, gameInstance);
        var guideSize = touchCont.size.x * 1.5f;
        gameInstance.guideNode.size = new Vector2(guideSize, guideSize);
        gameInstance.guideNode.xy = targetPoint - gameInstance.guideNode.size * 0.5f;

        SetGestures(gameInstance.guideNode, gameInstance.guideNode, gameInstance.guideNode);
        // Reset here so each run of the step waits its own full second.
        _curDelay = 0;
        _canTouch = false;
    }

    public override void UpdateStatus()
    {
        base.UpdateStatus();
        _curDelay += UnityEngine.Time.deltaTime;
        // The latch stays set until the next StepProcess; at 60 frames per second, taps start
        // working after about 60 updates.
        if (_curDelay >= _delay)
        {
            _canTouch = true;
        }
    }

    /*
     * 触碰转圈时
     */
    public override void TouchGuideLayerMaskEvent()
    {
        // Taps during the first second are ignored.
        if (_canTouch)
        {
            (EducationUI.EducationNode.Instance.unitMgr.disasters[0] as Disaster).guideToDoubleClick();
        }
    }

    // 确保这个时候点击转圈圈，不能点击其他界面
    public override Boolean CanTouchEvent()
    {
        return false;
    }

    void HandlerComplete()
    {
        if (_hadTexts)
        {
            if (_playTextIndex >= _textList.Count - 1)
            {
                // Uses the same text handling as the other touch steps: only a tap on the last
                // text hides the guide layer and finishes.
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

    public override void StepComplete()
    {
        base.StepComplete();
        var gameInstance = EducationUI.EducationNode.Instance;
        if (gameInstance != null)
        {
            var disaster = (Disaster)gameInstance.unitMgr.disasters[0];
            disaster.removeRegisterGuide();
        }
        
    }

    public override void StepEnd()
    {
        base.StepEnd();
        var gameInstance = EducationUI.EducationNode.Instance;
        if (gameInstance != null)
        {
            var disaster = (Disaster)gameInstance.unitMgr.disasters[0];
            disaster.removeRegisterGuide();
            // Restores the button that Guide1GuideStep1 hid at the start of guide 1.
            gameInstance.topNode.guideEndBtnStatus(true);
        }
    }
}

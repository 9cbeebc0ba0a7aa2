/*
 * Guide step that ends on the next touch or popup change. The constructor subscribes to the
 * touch-block button notification and the popup show and hide notifications, and StepProcess adds
 * a touch-begin capture listener on the education node. Each path calls CheckCanStepEnd, which
 * calls StepEnd once GuideConfig is set. StepEnd and StepComplete remove the capture listener
 * before running the base logic.
 */
using UnityEngine;
using FairyGUI;
using GameLib.NotificationCenter;

public class TouchGuideStep : NPCGuideStep
{
    public TouchGuideStep()
    {
        NotificationCenter.Default.Register("GuideStepInTouchBlockButtonNotification", this, (msg) =>
        {
            this.CheckCanStepEnd();
        });

        NotificationCenter.Default.Register("PopupWindowOnHideNotification",this, (msg) =>
        {
            this.CheckCanStepEnd();
        });
        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (msg) =>
        {
            this.CheckCanStepEnd();
        });
    }

    /// <summary>
    /// The optional EventContext lets this method serve as a FairyGUI touch callback and also be
    /// called with no argument from the notification handlers.
    /// </summary>
    void CheckCanStepEnd(EventContext context = null)
    {
        // Calls that arrive while GuideConfig is null do nothing, which covers notifications
        // received before the step has a config.
        if(this.GuideConfig == null)
        {
            return;
        }

        this.StepEnd();
    }

    public override void StepProcess()
    {
        base.StepProcess();
        // Registered in the capture phase, so touches on child objects of the education node also
        // reach this check.
        EducationUI.EducationNode.Instance.onTouchBegin.AddCapture(this.CheckCanStepEnd);
    }

    public override void StepEnd()
    {
        EducationUI.EducationNode.Instance.onTouchBegin.RemoveCapture(this.CheckCanStepEnd);
        base.StepEnd();
    }

    public override void StepComplete()
    {
        EducationUI.EducationNode.Instance.onTouchBegin.RemoveCapture(this.CheckCanStepEnd);
        base.StepComplete();
    }
}

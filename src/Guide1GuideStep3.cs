/*
 * Guide 1 step that gives gestures to the whole education node with the guide node, then completes
 * through HandlerStepComplete after 3 seconds of ProcessUpdateStatus time.
 */
using UnityEngine;

public class Guide1GuideStep3 : NPCGuideStep
{
    private float _currentDelay;
    private float _delay;

    public override void Start()
    {
        base.Start();
        // The timer is reset in Start rather than StepProcess, so the count runs from the moment
        // the step starts.
        _currentDelay = 0;
        _delay = 3;
    }

    public override void StepProcess()
    {
        base.StepProcess();
        EducationUI.EducationNode gameInstance = EducationUI.EducationNode.Instance;

        SetGestures(gameInstance, gameInstance, gameInstance.guideNode);
    }

    override protected void ProcessUpdateStatus()
    {
        base.ProcessUpdateStatus();
        _currentDelay += UnityEngine.Time.deltaTime;
        if (_currentDelay < _delay)
        {
            return;
        }

        HandlerStepComplete();
    }
}

/*
 * NPC guide step that completes after a configurable wait. StepProcess arms a timer from
 * Config.Time, and each ProcessUpdateStatus call adds the frame's deltaTime until the wait is
 * reached, then calls HandlerStepComplete.
 */
using UnityEngine;

public class DelayGuideStep : NPCGuideStep
{
    private float _currentDelay;
    private float _delay;

    public override void StepProcess()
    {
        base.StepProcess();
        _currentDelay = 0;
        _delay = Config.Time;
        // A zero Config.Time falls back to half a second, so a step with no configured time still
        // waits briefly instead of finishing on its first update.
        if (_delay.isZero())
        {
            _delay = 0.5f;
        }
    }

    override protected void ProcessUpdateStatus()
    {
        base.ProcessUpdateStatus();
        _currentDelay += UnityEngine.Time.deltaTime;
        // Example: with Config.Time 2 at 60 frames per second, about 120 updates return here
        // before the step completes.
        if (_currentDelay < _delay)
        {
            return;
        }
        
        HandlerStepComplete();
    }
}

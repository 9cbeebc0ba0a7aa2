/*
 * Fires triggerSkill on a timer and on click; subclasses override triggerSkill to run their skill.
 */
using UnityEngine;

public class DisasterSkill : DisasterBase
{
    private float _currentDelay;
    private float _delay;

    private bool _isAutoTrigger = true;

    public float skillDelay
    {
        get
        {
            return disasterData.skillConfig.duration;
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        _currentDelay = 0;
        _delay = disasterData.skillTriggerInterval;

        disaster.skillMoveSpeed = disasterData.skillConfig.moveRate;
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (_isAutoTrigger)
        {
            // Recomputed every frame, so multiplier changes apply at once. For example, interval
            // 10 with multipliers 0.5 and 0.8 gives 4 seconds.
            _delay = disasterData.skillTriggerInterval * mainData.disasterSTIMulObj.result * disasterData.stiMulObj.result;
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                _currentDelay = 0f;
                triggerSkill();
            }
        }
    }

    public override void onClick()
    {
        // A click triggers at once but leaves the auto timer running from where it was.
        triggerSkill();

        base.onClick();
    }

    public virtual void triggerSkill()
    {
    }
}

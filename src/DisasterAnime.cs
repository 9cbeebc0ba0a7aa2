/// <summary>
/// Cycles the disaster's hold animation through prepare, stay and over phases, each lasting the
/// duration returned by the animation it starts. It holds the "anime" speed multiplier at 0 outside
/// the stay phase and at 1 within it. A raised animeDirty flag switches disaster id 5 outside a
/// skill to the prepare phase; any other case plays the plain hold animation at full speed. While
/// isSkill is set, the phase timers do not advance.
/// </summary>
public class DisasterAnime : DisasterBase
{
    private float _currentDelay;
    private float _delay;

    private DisasterAnimationStatus _status;
    private DisasterAnimationStatus status
    {
        get
        {
            return _status;
        }
        set
        {
            // Assigning the current phase again does nothing, so the timer and animation are not
            // restarted.
            if (_status == value)
            {
                return;
            }
            _status = value;
            // The timer restarts at zero on each phase change, so any time past the previous
            // phase's end is dropped.
            _currentDelay = 0;
            if (_status == DisasterAnimationStatus.Prepare)
            {
                _delay = disasterNodeObject.playHoldPrepareAni();
                disaster.speedMulObj.set("anime", 0);
            }
            else if (_status == DisasterAnimationStatus.Stay)
            {
                //holdAni
                _delay = disasterNodeObject.playHoldAni();
                disaster.speedMulObj.set("anime", 1);
            }
            else if (_status == DisasterAnimationStatus.Over)
            {
                //endAni
                _delay = disasterNodeObject.playHoldOverAni();
                disaster.speedMulObj.set("anime", 0);
            }
        }
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (disaster.animeDirty)
        {
            if (disasterData.id == 5 && !disaster.isSkill)
            {
                status = DisasterAnimationStatus.Prepare;
            }
            else
            {
                disaster.speedMulObj.set("anime", 1);
                disasterNodeObject.playHoldAni();
            }
            disaster.animeDirty = false;
        }

        if (disaster.isSkill)
        {
            return;
        }

        if (_status == DisasterAnimationStatus.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = DisasterAnimationStatus.Stay;

            }
        }
        else if (_status == DisasterAnimationStatus.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = DisasterAnimationStatus.Over;

            }
        }
        else if (_status == DisasterAnimationStatus.Over)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = DisasterAnimationStatus.Prepare;

            }
        }
    }
}

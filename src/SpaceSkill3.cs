/*
 * Runs a timed big-bomb skill on the Space unit. A trigger is accepted only from None, records the
 * duration, and Prepare moves straight on to Stay. In Stay, update places a bomb at getPosition
 * each configured interval and, after the duration, goes through Over back to None. On finishing
 * its move, each bomb explodes and unitMgr checks its contact box against humans. A click during
 * Stay saves the click centre into the inherited _center.
 */
using UnityEngine;
using FairyGUI;

public class SpaceSkill3 : SpaceSkill
{

    private float _currentDelay = 0;

    private float _delay;


    private float _currentInterval = 0;

    private float _interval;

    private SpaceSkill3Status _status;

    public SpaceSkill3Status status
    {
        get
        {
            return _status;
        }
        set
        {
            if (_status == value)
            {
                return;
            }

            _status = value;
            _currentDelay = 0;

            Space space = (Space)unit;


            if (_status == SpaceSkill3Status.Prepare)
            {
                // Prepare only forwards to Stay, whose entry sets the timers.
                status = SpaceSkill3Status.Stay;
            }
            else if (_status == SpaceSkill3Status.Stay)
            {
                _delay = _duration;

                _currentInterval = 0;
                // The Space unit's config supplies the interval anew on each Stay entry.
                _interval = space.spaceConfig.skill.interval;
                _center = Vector2.zero;
            }
            else if (_status == SpaceSkill3Status.Over)
            {
                status = SpaceSkill3Status.None;
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        status = SpaceSkill3Status.None;
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (_status == SpaceSkill3Status.Stay)
        {
            _currentInterval += dt;

            // Logs the interval on every Stay frame.
            Debug.Log("_interval " + _interval);
            // At most one bomb per frame; overshoot past the interval is discarded by the reset.
            if (_currentInterval >= _interval)
            {
                _currentInterval = 0;
                createNode();
            }

            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = SpaceSkill3Status.Over;
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }

    public override void clickEnd(Rect box)
    {
        if (_status == SpaceSkill3Status.Stay)
        {
            // Stores the click box's centre, e.g. (100,200) with size (40,20) gives (120,210).
            _center = box.position + box.size * 0.5f;
        }

        base.clickEnd(box);
    }

    private void createNode()
    {
        var node = EducationUI.BigBombNode.CreateInstance();
        mainNode.worldNode.AddChild(node);

        node.xy = getPosition();

        // Humans are hit only once the bomb's move completes.
        node.playMove(() => {
            node.playBoom();
            unitMgr.checkContactByBoxWithSpaceSkill(node.contactBox);
        });
    }

    public override void triggerSpaceSkillEvent(float duration)
    {
        if (_status == SpaceSkill3Status.None)
        {
            _duration = duration;
            status = SpaceSkill3Status.Prepare;
        }
    }

    public override void stopSpaceSkillEvent()
    {
        // Only an active Stay is cut short; from None or Over this does nothing.
        if (_status != SpaceSkill3Status.Over && _status != SpaceSkill3Status.None)
        {
            status = SpaceSkill3Status.Over;
        }
    }
}

/*
 * Runs a timed space skill as a four-state cycle: None, Prepare, Stay, Over and back to None. Each
 * assignment to status resets the state timer and sets that state's _delay, and update advances
 * the timer until _delay is reached. Prepare and Over last as long as the UFO move animations
 * report. During Stay a JiGuangNode strike is spawned every configured interval; when its move
 * finishes it explodes and checks contacts against its box. Clicks during Stay record the clicked
 * box's center in _center.
 */
using UnityEngine;
using FairyGUI;
using Spine;
using Spine.Unity;
using Google.Protobuf.Collections;
using EducationUI;
using DG.Tweening;

public class SpaceSkill4 : SpaceSkill
{
    private float _currentDelay;
    private float _delay;
    private float _currentInterval;
    private float _interval;

    private SpaceSkill4Status _status;
    public SpaceSkill4Status status
    {
        set
        {
            // Setting the current state again is a no-op, so the timer is not reset.
            if (_status == value)
            {
                return;
            }
            _status = value;
            _currentDelay = 0.0f;

            var space = ((Space)unit);
            if (_status == SpaceSkill4Status.Prepare)
            {
                mainNode.ufoNode.visible = true;
                mainNode.ufoNode.start();
                // The Prepare duration is whatever playMove returns.
                _delay = mainNode.ufoNode.playMove();
            }
            else if (_status == SpaceSkill4Status.Stay)
            {
                mainNode.ufoNode.playStay();
                // Stay lasts the duration given to triggerSpaceSkillEvent, and _center is cleared
                // for this stay.
                _delay = _duration;
                _currentInterval = 0;
                _interval = space.spaceConfig.skill.interval;
                _center = Vector2.zero;
            }
            else if (_status == SpaceSkill4Status.Over)
            {
                _delay = mainNode.ufoNode.playMoveEnd();
            }
            else if (_status == SpaceSkill4Status.None)
            {
                mainNode.ufoNode.visible = false;
            }
        }
        get
        {
            return _status;
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        status = SpaceSkill4Status.None;
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (_status == SpaceSkill4Status.Stay)
        {
            // The interval is checked before the state timer. With interval 0.5, duration 2 and
            // exact frame steps, strikes fall at 0.5, 1, 1.5 and 2, the last in the same frame
            // that switches to Over. An interval of 0 spawns a strike every frame.
            _currentInterval += dt;
            if (_currentInterval >= _interval)
            {
                _currentInterval = 0;

                createNode();
            }

            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = SpaceSkill4Status.Over;
            }
        }
        else if (_status == SpaceSkill4Status.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = SpaceSkill4Status.Stay;
            }
        }
        else if (_status == SpaceSkill4Status.Over)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = SpaceSkill4Status.None;
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }

    public override void clickEnd(Rect box)
    {
        if (_status == SpaceSkill4Status.Stay)
        {
            // Stores the center of the clicked box, for example (40,60) for a box at (20,40) of
            // size (40,40).
            _center = box.position + box.size * 0.5f;
        }

        base.clickEnd(box);
    }

    private void createNode()
    {
        var node = EducationUI.JiGuangNode.CreateInstance();
        mainNode.worldNode.AddChild(node);
        node.xy = getPosition();

        // Contacts are checked only after the strike's move completes and its boom starts.
        node.playMove(() =>
        {
            node.playBoom();

            unitMgr.checkContactByBoxWithSpaceSkill(node.contactBox);
        });
    }

    public override void triggerSpaceSkillEvent(float duration)
    {
        // Triggers are ignored unless the skill is idle, so an active cycle cannot be restarted.
        if (_status == SpaceSkill4Status.None)
        {
            _duration = duration;
            status = SpaceSkill4Status.Prepare;
        }
    }

    public override void stopSpaceSkillEvent()
    {
        // Only Prepare or Stay can be cut short; the skill then plays its exit animation in Over.
        if (_status != SpaceSkill4Status.Over && _status != SpaceSkill4Status.None)
        {
            status = SpaceSkill4Status.Over;
        }
    }
}

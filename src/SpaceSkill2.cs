/*
 * Runs a timed arrow skill on the Space unit. triggerSpaceSkillEvent starts it only from None;
 * Prepare passes straight into Stay, which fires an arrow at getPosition every configured interval
 * until the stored duration ends. Over then drops back to None, ready for another trigger. Each
 * arrow explodes when its move completes and asks unitMgr to hit humans inside its contact box. A
 * click during Stay stores its centre in the inherited _center.
 */
using UnityEngine;
using FairyGUI;

public class SpaceSkill2 : SpaceSkill
{
    private float _currentDelay = 0;

    private float _delay;


    private float _currentInterval = 0;

    private float _interval;

    /// <summary>
    /// Counts arrows across every run of the skill; it is never reset.
    /// </summary>
    private int _createIndex = 0;

    private SpaceSkill2Status _status;

    public SpaceSkill2Status status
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


            if (_status == SpaceSkill2Status.Prepare)
            {
                // Prepare has no entry work; the nested assignment runs Stay's setup.
                status = SpaceSkill2Status.Stay;
            }
            else if (_status == SpaceSkill2Status.Stay)
            {
                _delay = _duration;

                _currentInterval = 0;
                // Read from the Space unit's config each time Stay begins.
                _interval = space.spaceConfig.skill.interval;
                _center = Vector2.zero;
            }
            else if (_status == SpaceSkill2Status.Over)
            {
                status = SpaceSkill2Status.None;
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        status = SpaceSkill2Status.None;
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (_status == SpaceSkill2Status.Stay)
        {
            _currentInterval += dt;

            // Resetting to zero drops any overshoot, so the first arrow fires one interval after
            // Stay starts.
            if (_currentInterval >= _interval)
            {
                _currentInterval = 0;
                createNode();
            }

            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = SpaceSkill2Status.Over;
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }

    public override void clickEnd(Rect box)
    {
        if (_status == SpaceSkill2Status.Stay)
        {
            // Centre of the click box: position plus half its size.
            _center = box.position + box.size * 0.5f;
        }

        base.clickEnd(box);
    }

    private void createNode()
    {
        var node = EducationUI.ArrowNode.CreateInstance();
        // Arrows cycle through indices 0 to 4, e.g. the seventh arrow (count 6) gets index 1.
        node.index = _createIndex % 5;
        mainNode.worldNode.AddChild(node);

        node.xy = getPosition();

        // The hit check waits for the arrow's move to finish.
        node.playMove(() => {
            node.playBoom();
            unitMgr.checkContactByBoxWithSpaceSkill(node.contactBox);
        });

        _createIndex += 1;
    }

    public override void triggerSpaceSkillEvent(float duration)
    {
        if (_status == SpaceSkill2Status.None)
        {
            _duration = duration;
            status = SpaceSkill2Status.Prepare;
        }
    }

    public override void stopSpaceSkillEvent()
    {
        if (_status != SpaceSkill2Status.Over && _status != SpaceSkill2Status.None)
        {
            // Stopping during Stay passes through Over back to None at once.
            status = SpaceSkill2Status.Over;
        }
    }
}

/*
 * Runs a timed falling-stone skill on the Space unit. triggerSpaceSkillEvent is accepted only
 * while idle (None); it stores the duration and passes through Prepare straight into Stay. During
 * Stay, update drops a stone at getPosition every configured interval until the duration runs out,
 * then Over falls straight back to None so the skill can be triggered again. When a stone's move
 * ends it explodes, and unitMgr checks humans inside its contact box.
 */
using UnityEngine;
using FairyGUI;

public class SpaceSkill1 : SpaceSkill
{

    private float _currentDelay = 0;

    private float _delay;


    private float _currentInterval = 0;

    private float _interval;

    private SpaceSkill1Status _status;

    public SpaceSkill1Status status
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


            if (_status == SpaceSkill1Status.Prepare)
            {
                // Prepare does no work of its own; the nested set runs Stay's entry.
                status = SpaceSkill1Status.Stay;
            }
            else if (_status == SpaceSkill1Status.Stay)
            {
                _delay = _duration;

                _currentInterval = 0;
                // The interval is read from the space config when Stay begins; the cast above
                // requires the owning unit to be a Space.
                _interval = space.spaceConfig.skill.interval;
                _center = Vector2.zero;
            }
            else if (_status == SpaceSkill1Status.Over)
            {
                status = SpaceSkill1Status.None;
            }
        }
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        status = SpaceSkill1Status.None;
    }

    public override void update(float dt)
    {
        base.update(dt);
        if(_status == SpaceSkill1Status.Stay)
        {
            _currentInterval += dt;
            
            // The timer resets to zero, so at most one stone falls per frame, the first one a full
            // interval after Stay begins.
            if (_currentInterval >= _interval)
            {
                _currentInterval = 0;
                createNode();
            }

            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = SpaceSkill1Status.Over;
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }

    public override void clickEnd(Rect box)
    {
        if(_status == SpaceSkill1Status.Stay)
        {
            // Records the click's centre. For example, a box at (100,200) of size (40,20) gives
            // (120,210); Stay entry resets it to zero.
            _center = box.position + box.size * 0.5f;
        }

        base.clickEnd(box);
    }

    private void createNode()
    {
        var node = EducationUI.FallingStoneNode.CreateInstance();
        mainNode.worldNode.AddChild(node);

        node.xy = getPosition();

        // Contact is checked at impact, not at creation, so humans that move under the stone while
        // it falls can be hit.
        node.playMove(() => {
            node.playBoom();
            unitMgr.checkContactByBoxWithSpaceSkill(node.contactBox);
        });
    }

    public override void triggerSpaceSkillEvent(float duration)
    {
        if (_status == SpaceSkill1Status.None)
        {
            _duration = duration;
            status = SpaceSkill1Status.Prepare;
        }
    }

    public override void stopSpaceSkillEvent()
    {
        // Ends an active skill early; when already idle, nothing happens.
        if (_status != SpaceSkill1Status.Over && _status != SpaceSkill1Status.None)
        {
            status = SpaceSkill1Status.Over;
        }
    }
}

/*
 * Moves one spawned human through a status machine. Prepare waits for a touch, Move runs and
 * bounces off the space edges and houses, MoveOver slows to a halt over 30 frames, and Stay idles
 * before moving again. A box, ray or disaster hit leads to PrepareOver, which pays gold and plays
 * a death animation, then Over. Over pauses the unit, returns its locus record to mainData's pool
 * and settles at None. The status setter does all entry work, so every transition must go through
 * it, and each frame keeps the human's 100-unit grid cell in unitMgr.humanAreas current.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class HumanLocus : HumanBase, ReboundObjectDelegate
{

    /// <summary>
    /// Pooled record read from the initialize or resetElapsed parameters. It is returned to the
    /// pool and set to null on Over, then replaced when resetElapsed reuses the unit.
    /// </summary>
    private HumanLocusData _locusData;

    private ReboundObject _reboundObject;

    /// <summary>
    /// Velocity in units per second. _speedRadian holds its heading, and updateVelocity keeps the
    /// two in step.
    /// </summary>
    private Vector2 _speedVec;

    private float _speedRadian;

    /// <summary>
    /// MoveOver slows down per frame, not per second: the index climbs by 1 each update until it
    /// reaches the count.
    /// </summary>
    private float _moveOverCount;

    private float _moveOverIndex;

    /// <summary>
    /// Key of the grid cell the human is registered in; -1 before the first update.
    /// </summary>
    private int _currentAreaIndex = -1;

    /// <summary>
    /// Bounds for this unit's group and size, used to clamp the next position and to report which
    /// edge was hit.
    /// </summary>
    private SpaceMoveBox _moveBox;

    private float _currentDelay = 0f;

    private float _delay;

    private HumanLocusStatus status
    {
        get
        {
            return _status;
        }
        set
        {
            // Setting the same status returns early, so its timers and animations do not restart.
            if(_status == value)
            {
                return;
            }

            var prevStatus = _status;
            _status = value;

            // Every real transition restarts the status timer.
            _currentDelay = 0f;

            if(_status == HumanLocusStatus.Prepare)
            {
                humanNodeObject.playHoldAni();
            }
            else if(_status == HumanLocusStatus.Move)
            {
                humanNodeObject.playRunAni();

                // Moves for 0.5 s plus a random part scaled by 2 before starting to slow down.
                _delay = 0.5f + FloatConvert.toCCRandom01(2f);
                // Returning from Stay keeps the previous heading. Otherwise the heading comes from
                // the locus data, either toward a target position or along a fixed radian.
                if(prevStatus == HumanLocusStatus.Stay)
                {//停止时，不改变速度
                    updateVelocity(_speedRadian);
                }
                else
                {
                    updateVelocity();
                }

                // The first out-of-bounds check happens 1 s after movement starts.
                _currentCheckContainsBoxDelay = 0;
                _checkContainsBoxDelay = 1f;
            }
            else if (_status == HumanLocusStatus.MoveOver)
            {
                // Linear slowdown over 30 frames: at index 15 the speed is half.
                _moveOverCount = 30;
                _moveOverIndex = 0;
            }
            else if(_status == HumanLocusStatus.Stay)
            {
                humanNodeObject.playHoldAni();

                // Idles for 4 s plus a random part scaled by 3 before moving again.
                _delay = 4f + FloatConvert.toCCRandom01(3f);
            }
            else if(_status == HumanLocusStatus.PrepareOver)
            {
                if (_contactByDisasterSkill == true)
                {
                    humanNodeObject.playSkillDeadAni();
                }
                else
                {
                    humanNodeObject.playDeadAni();
                }

                // Payout = human output × global output multiple × _outputRate, which
                // triggerContact sets. For example, output 10, multiple 2 and rate 1.5 give 30
                // gold.
                double output = human.humanData.output * mainData.multipleOutput * _outputRate;
                mainData.outputAddGold(output, false, false);
                mainNode.topNode.playDropGoldAni(output);

                // The death animation gets 46/30 s (about 1.53 s) before Over.
                _delay = 46f / 30f;
            }
            else if (_status == HumanLocusStatus.Over)
            {
                // The nested set to None does no entry work, so the human stays inert until
                // resetElapsed moves it again.
                human.pause();
                mainData.pushHumanLocusData(_locusData);

                _locusData = null;

                status = HumanLocusStatus.None;
            }
        }
    }

    private ContactObject _contactHouseObject;

    private float _outputRate = 1f;

    private bool _contactByDisasterSkill;

    private Rect _containsBox;

    private bool _checkContainsBox;

    private float _currentCheckContainsBoxDelay = 0;

    private float _checkContainsBoxDelay;

    private HumanLocusStatus _status;

    /// <summary>
    /// Only moving, slowing or staying humans can be hit; humans in Prepare, PrepareOver or later
    /// statuses cannot, so a dying human cannot pay out twice.
    /// </summary>
    public bool canContact
    {
        get
        {
            return _status == HumanLocusStatus.Move ||
                    _status == HumanLocusStatus.MoveOver ||
                    _status == HumanLocusStatus.Stay;
        }
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        updateParameters(parameters);
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        // The rebound object reports back through reboundSucc and reboundRadian; stop clears its
        // unit and listener.
        _reboundObject = new ReboundObject();
        _reboundObject.unit = this.unit;
        _reboundObject.listener = this;
        _reboundObject.start();

        Space space = (Space)unitMgr.space;
        _containsBox = space.containsBox;

        _moveBox = space.getMoveBox(this.unit.group, this.unit.node.size);
        // When more than Human.MaxStayCount humans are active at start, this human skips clamping
        // and rebounding. It is ended instead once it sits outside the space's contains box.
        _checkContainsBox = unitMgr.activeHumanCount > Human.MaxStayCount;
        
        _contactHouseObject = new ContactObject();
        _contactHouseObject.start(unitMgr.units[UnitGroup.HouseIndex], this.unit, false);
        _contactHouseObject.beginContact += beginContactWithHouse;
        _contactHouseObject.resetIgnoreContactCount(_locusData.prepare == true ? 0 : 1);


        // _locusData must already be set by initialize, since the setter's Move entry reads it to
        // build the velocity.
        status = _locusData.prepare ? HumanLocusStatus.Prepare : HumanLocusStatus.Move;
    }

    public override void update(float dt)
    {
        base.update(dt);

        if(_status == HumanLocusStatus.Move)
        {
            updateRebound(dt);
            updateContactWithHouse(dt);

            // Leaving the space ends the human directly, with no gold paid.
            bool over = updateContactWithSpace(dt);
            if(over == true)
            {
                status = HumanLocusStatus.Over;
                return;
            }

            _currentDelay += dt;
            if(_currentDelay >= _delay)
            {
                status = HumanLocusStatus.MoveOver;
            }
        }
        else if(_status == HumanLocusStatus.MoveOver)
        {
            _moveOverIndex += 1f;

            // The speed scale falls from 29/30 on the first MoveOver frame to 0 on the thirtieth.
            updateRebound(dt, 1f - (_moveOverIndex / _moveOverCount));
            updateContactWithHouse(dt);
            
            bool over = updateContactWithSpace(dt);
            if (over == true)
            {
                status = HumanLocusStatus.Over;
                return;
            }

            if(_moveOverIndex >= _moveOverCount)
            {
                status = HumanLocusStatus.Stay;
            }
        }
        else if(_status == HumanLocusStatus.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = HumanLocusStatus.Move;
            }
        }
        else if(_status == HumanLocusStatus.PrepareOver)
        {
            _currentDelay += dt;
            if(_currentDelay >= _delay)
            {
                status = HumanLocusStatus.Over;
            }
        }

        // Runs in every status, including None, so a paused human keeps its last cell.
        changeHumanArea();
    }

    private void updateRebound(float dt, float rate = 1f)
    {
        int hitDirect = 0;
        // Next position = current + velocity × dt × rate; it is clamped and may rebound only in
        // normal mode.
        Vector2 p = this.unit.node.xy + _speedVec * dt * rate;

        // In crowded mode the human moves past the bounds freely and the rebound object is not
        // updated; updateContactWithSpace removes it instead.
        if (_checkContainsBox == false)
        {
            _moveBox.getMoveXY(ref p, ref hitDirect);
            if (hitDirect != 0)
            {
                _reboundObject.checkContactSpace(hitDirect);
            }

            _reboundObject.update(dt);
        }


        this.unit.node.xy = p;
    }

    private void updateContactWithHouse(float dt)
    {
        _contactHouseObject.update(dt);
    }

    private bool updateContactWithSpace(float dt)
    {
        if(_checkContainsBox == false)
        {
            return false;
        }

        // Checks at most once per _checkContainsBoxDelay (1 s from Move entry) and reports over
        // only when the node position lies outside the contains box.
        _currentCheckContainsBoxDelay += dt;
        if(_currentCheckContainsBoxDelay < _checkContainsBoxDelay)
        {
            return false;
        }

        _currentCheckContainsBoxDelay = 0f;

        if(_containsBox.Contains(this.unit.node.xy))
        {
            return false;
        }

        return true;
    }

    public override void stop()
    {
        _contactHouseObject.beginContact -= beginContactWithHouse;

        _reboundObject.unit = null;
        _reboundObject.listener = null;

        base.stop();
    }

    /// <summary>
    /// Reuse path: takes new locus data, recomputes crowded mode, sets the house-contact ignore
    /// count to 1 and goes straight to Move without Prepare. This works because Over leaves the
    /// status at None, so Move's entry work runs.
    /// </summary>
    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        base.resetElapsed(parameters);
        
        updateParameters(parameters);

        _checkContainsBox = unitMgr.activeHumanCount > Human.MaxStayCount;
        
        _contactHouseObject.resetIgnoreContactCount(1);
        status = HumanLocusStatus.Move;
    }

    private void updateParameters(Dictionary<string, object> parameters)
    {
        _locusData = (HumanLocusData)parameters[HumanLocusParameters.locusData.ToString()];
    }

    private void updateVelocity()
    {
        // Postion data heads toward its target point and Radian data uses its stored angle; any
        // other type leaves the velocity unchanged.
        if(_locusData.type == HumanLocusDataType.Postion)
        {
            updateVelocity(Vector2Convert.radian(this.unit.node.xy, _locusData.pos));
        }
        else if(_locusData.type == HumanLocusDataType.Radian)
        {
            updateVelocity(_locusData.radian);
        }
    }

    private void updateVelocity(float radian)
    {
        // Speed = speedRate × mainNode.meter per second. For example, rate 1 and meter 50 move the
        // human 50 units per second along the heading.
        float v = 1f * _locusData.speedRate * mainNode.meter;
        _speedVec = v * FloatConvert.toV2(radian);
        _speedRadian = radian;
    }



    public override void swipeBegin(Rect box)
    {
        base.swipeBegin(box);

        // A swipe starting on a prepared human, like a click, makes it start running.
        if(_status == HumanLocusStatus.Prepare)
        {
            status = HumanLocusStatus.Move;
        }
    }

    public override void swipeMove(Rect box)
    {
        base.swipeMove(box);
    }

    public override void swipeEnd(Rect box)
    {
        base.swipeEnd(box);
    }

    public override void clickEnd(Rect box)
    {
        base.clickEnd(box);

        if (_status == HumanLocusStatus.Prepare)
        {
            status = HumanLocusStatus.Move;
        }
    }

    public override void checkContactHumanByBox(Rect box, Disaster disaster, bool bySkill)
    {
        base.checkContactHumanByBox(box, disaster, bySkill);

        checkContactByBox(box, disaster, bySkill);
    }

    private void checkContactByBox(Rect box, Disaster disaster = null, bool bySkill = false)
    {
        if(canContact == false)
        {
            return;
        }
        if(box.Overlaps(unit.contactBox) == false)
        {
            return;
        }

        triggerContact(disaster, bySkill);
    }

    public override void checkContactHumanByRay(Vector2 p, Vector2 direction, Disaster disaster, bool bySkill)
    {
        base.checkContactHumanByRay(p, direction, disaster, bySkill);

        checkContactByRay(p, direction, disaster, bySkill);
    }

    private void checkContactByRay(Vector2 p, Vector2 direction, Disaster disaster = null, bool bySkill = false)
    {
        if (canContact == false)
        {
            return;
        }

        Vector2 hitPoint = Vector2.zero;
        bool contact = Vector2Convert.rayCast(p, direction, unit.contactBox, out hitPoint);
        if(contact == false)
        {
            return;
        }

        triggerContact(disaster,  bySkill);
    }

    private void triggerContact(Disaster disaster = null, bool bySkill = false)
    {
        // The rate starts from the global disaster addition. Only disaster skill hits multiply it
        // by the disaster's output and use the skill death animation.
        _outputRate = mainData.disasterOutputAddition;
        _contactByDisasterSkill = false;
        if(disaster != null)
        {
            if(bySkill == true)
            {
                _outputRate *= disaster.disasterData.output;
                _contactByDisasterSkill = true;
            }
        }

        status = HumanLocusStatus.PrepareOver;
    }

    //========= ReboundObjectDelegate start ========
    public void reboundSucc()
    {
        // After a wall bounce the rebound object supplies the new heading; the speed stays the
        // same.
        updateVelocity(_reboundObject.reboundTRadian);
    }

    public float reboundRadian()
    {
        return _speedRadian;
    }
    //========= ReboundObjectDelegate end ========

    private void beginContactWithHouse(float radian)
    {
        // Touching a house turns the heading by π plus a random jitter scaled by 0.3π. For
        // example, a jitter of 0.1 gives a turn of 1.1π.
        _speedRadian += (1f + FloatConvert.toCCRandomMINUS11(0.3f)) * Mathf.PI;
        updateVelocity(_speedRadian);
    }

    private void changeHumanArea()
    {
        // Cells are 100 units wide, keyed x × 1000 + y. For example, position (250,730) is cell
        // (2,7), with key 2007.
        int hitX = Mathf.FloorToInt(unit.node.x / 100f);
        int hitY = Mathf.FloorToInt(unit.node.y / 100f);

        int areaIndex = hitX * 1000 + hitY;
        if(areaIndex == _currentAreaIndex)
        {
            return;
        }

        List<Unit> humans = null;
        // The human leaves the old cell's list and joins the new one only where unitMgr already
        // holds a list for that key. The key is updated either way, so a cell without a list
        // leaves the human untracked.
        if(unitMgr.humanAreas.TryGetValue(_currentAreaIndex, out humans))
        {
            humans.Remove(unit);
        }

        _currentAreaIndex = areaIndex;

        List<Unit> humans1 = null;
        if (unitMgr.humanAreas.TryGetValue(_currentAreaIndex, out humans1))
        {
            humans1.Add(unit);
        }
    }
}

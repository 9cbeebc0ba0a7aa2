/*
 * Runs a move-and-fire skill for a disaster unit. When triggered, the unit heads for the nearer of
 * two points on the vertical centre line of its move box. It stops there and repeatedly launches
 * tank nodes until the skill time runs out. The status setter carries out each transition, update
 * checks arrival and timers, and triggerSkill only starts the cycle from None. Ending a drag
 * during the skill sends the unit back to Prepare, so it re-aims from where it was dropped while
 * keeping the elapsed skill time and the shot index.
 */
using UnityEngine;
using System.Collections.Generic;
using EducationUI;

public class DisasterSkill7 : DisasterSkill
{
    float _currentInterval;
    float _interval;
    float _currentTime;
    float _time;
    ExtendList<Vector2> _tps;
    Vector2 _tp;
    Vector2 _sp;
    float _distance;
    int _index;
    DisasterSkill7Status _status;
    DisasterSkill7Status status
    {
        get
        {
            return _status; 
        }
        set
        {
            DisasterSkill7Status prevStatus = _status;
            _status = value;
            if (_status == DisasterSkill7Status.Prepare)
            {
                if (prevStatus == DisasterSkill7Status.None)
                {
                    _currentTime = 0f;
                    _time = skillDelay;
                    startMoveRate();
                    disaster.registerSkill(false);
                    disaster.ignoreContactSpace = true;
                    disaster.ignoreHomingFollow = true;
                    disaster.ignoreNodeScaleX = true;
                    _index = 0;

                }
                disaster.skillSpeedMulObj.set("skill", 1f);

                //search targetpoint
                float minDistance = float.MaxValue;
                _sp = unit.node.xy;
                foreach (Vector2 vector in _tps.ToArray)
                {
                    float distance = Vector2.Distance(vector, _sp);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        _tp = vector;
                    }
                }

                _distance = Vector2.Distance(_sp, _tp);
                disaster.updateVelocity(Vector2Convert.radian(_sp, _tp));
            }
            else if(_status == DisasterSkill7Status.Stay)
            {
                disaster.nodeObject.playHoldAni();
                _currentInterval = 0f;
                _interval = disasterData.skillConfig.interval;
                // A zero speed multiplier holds the unit in place while it fires.
                disaster.skillSpeedMulObj.set("skill", 0f);

            }
            else if (_status == DisasterSkill7Status.Over)
            {
                disaster.removeRegisterSkill(true);
                disaster.ignoreContactSpace = false;
                disaster.ignoreHomingFollow = false;
                disaster.ignoreNodeScaleX = false;
                disaster.skillSpeedMulObj.set("skill", 1f);
                stopMoveRate();
                status = DisasterSkill7Status.None;
            }
        }
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        _tps = new ExtendList<Vector2>();

    }
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        SpaceMoveBox box = disaster.moveBox;
        // Two candidate stops sit on the box's horizontal centre, a quarter and three quarters of
        // the way up from minY.
        _tps.Add(new Vector2((box.minX + box.maxX) / 2, box.minY + (box.maxY - box.minY) * 0.25f));
        _tps.Add(new Vector2((box.minX + box.maxX) / 2, box.minY + (box.maxY - box.minY) * 0.75f));

        status = DisasterSkill7Status.None;
    }
    public override void update(float dt)
    {
        base.update(dt);

        if(_status == DisasterSkill7Status.Prepare)
        {
            if (disaster.dragging) return;
            // Arrival counts once the distance covered from _sp reaches the start-to-target
            // distance, so overshooting in one frame still ends the move. Dragging pauses this
            // check.
            if (Vector2.Distance(unit.node.xy, _sp) >= _distance)
            { 
                status = DisasterSkill7Status.Stay;
            }
        }
        else if (_status == DisasterSkill7Status.Stay)
        {
            _currentInterval += dt;
            if(_currentInterval >= _interval)
            {
                _currentInterval = 0f;
                createNode();
            }
            // Skill time only accrues while the unit is stationary in Stay, so travel time does
            // not shorten the firing phase.
            _currentTime += dt;
            if (_currentTime >= _time)
            {
                status = DisasterSkill7Status.Over;
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }
    public override void triggerSkill()
    {
        if (status == DisasterSkill7Status.None)
        {
            status = DisasterSkill7Status.Prepare;
        }
        base.triggerSkill();
    }
    public override void dragEnd()
    {
        if (status == DisasterSkill7Status.Prepare || status == DisasterSkill7Status.Stay)
        {
            status = DisasterSkill7Status.Prepare;
        }
        base.dragEnd();
    }
    void createNode()
    {
        EducationUI.DisasterTankNode tankNode = EducationUI.DisasterTankNode.CreateInstance();
        tankNode.touchable = false;
        mainNode.worldNode.disasterNode.AddChild(tankNode);
        tankNode.scaleX = disasterNode.scaleX;
        // Each shot uses the next shoot point index, which restarts at 0 only when the skill
        // starts from None. The node's scaleX copies the disaster's.
        tankNode.xy = disasterNodeObject.getShootP(_index);
        tankNode.playMove(() => {
            unitMgr.checkContactByBoxWithDisasterSkill(tankNode.contactBox, disaster);
        });
        _index++;
        
    }
}

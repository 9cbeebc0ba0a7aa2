/*
 * Runs a skill in which the disaster sweeps to the far vertical edge of its move box, then to the
 * near edge, then back to where it started. It spawns an effect every sixth of a second on the
 * way. Triggering from None registers the skill, plays the appear animation and plans the three
 * waypoints. Stay follows them leg by leg until they run out, which switches to Over and plays the
 * disappear animation; the skill returns to None once that has played. Ending a drag during
 * Prepare or Stay replans from the drop point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class DisasterSkill11 : DisasterSkill
{
    private float _currentDelay;
    private float _delay;

    private List<Vector2> _tps;
    private Vector2 _tp;
    private int _tpIndex;
    private Vector2 _sp;
    private float _distance;

    private float _currentInterval;
    private float _interval;
    private int _index;

    private DisasterSkill11Status _status;
    private DisasterSkill11Status status
    {
        get
        {
            return _status;
        }
        set
        {
            var beforeStatus = _status;
            _status = value;
            // Every assignment reruns its branch and restarts the delay timer, even for the same
            // status.
            _currentDelay = 0;
            if (_status == DisasterSkill11Status.None)
            {
                //holdAni
                disasterNodeObject.playHoldAni();
            }
            else if (_status == DisasterSkill11Status.Prepare)
            {
                if (beforeStatus == DisasterSkill11Status.None)
                {
                    disaster.registerSkill(false);
                    _delay = disasterNodeObject.playAppearAni();

                    //disGoAni
                    startMoveRate();
                    disaster.ignoreContactSpace = true;
                    disaster.ignoreHomingFollow = true;
                    disaster.ignoreNodeScaleX = true;
                }

                // updateTps already sets the heading to the first waypoint while the appear
                // animation plays.
                updateTps();
            }
            else if (_status == DisasterSkill11Status.Stay)
            {
                //skillAni
                _delay = skillDelay;
                // Stay ends when changeTp runs out of waypoints, not by a timer.
                disasterNodeObject.playHoldAni();
            }
            else if (_status == DisasterSkill11Status.Over)
            {
                _delay = disasterNodeObject.playDisappearAni();
                disaster.removeRegisterSkill(false);

                stopMoveRate();
                disaster.ignoreContactSpace = false;
                disaster.ignoreHomingFollow = false;
                disaster.ignoreNodeScaleX = false;
            }
        }
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        _tps = new List<Vector2>();

        _currentInterval = 0;
        _interval = 1f / 6f;
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (_status == DisasterSkill11Status.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = DisasterSkill11Status.Stay;
            }
        }
        else if (_status == DisasterSkill11Status.Stay)
        {
            // Reaching the leg's length from its start point moves on to the next waypoint.
            if (Vector2.Distance(unit.node.xy, _sp) >= _distance)
            {
                changeTp();
            }

            _currentInterval += dt;
            if (_currentInterval >= _interval)
            {
                _currentInterval = 0;
            
                // Each effect is placed at getShootP of a running count that is never reset, so
                // positions continue across skill uses.
                var sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("disaster11boom", 1f, null, false);
                mainNode.worldNode.disasterEffectNode.AddChild(sa.graph);
                // The effect takes the disaster node's scaleX.
                sa.graph.scaleX = disasterNode.scaleX;
                sa.graph.xy = disasterNodeObject.getShootP(_index);
                sa.runRemoveActionByAnimation("boom1", true);

                _index += 1;
            }
        }
        else if (_status == DisasterSkill11Status.Over)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay) {
                status = DisasterSkill11Status.None;
            }
        }

    }

    public override void stop()
    {
        base.stop();
    }

    public override void triggerSkill()
    {
        if (_status == DisasterSkill11Status.None)
        {
            status = DisasterSkill11Status.Prepare;
        }

        base.triggerSkill();
    }

    public override void dragEnd()
    {
        if (_status == DisasterSkill11Status.Prepare ||
            _status == DisasterSkill11Status.Stay)
        {
            updateTps();
        }

        base.dragEnd();
    }

    private void updateTps()
    {
        _tps.Clear();
        _tpIndex = 0;

        // Example: at (300,100) in a box from y 0 to 800, the maxY point is 700 away and the minY
        // point 100 away. The route is therefore (300,800), then (300,0), then back to (300,100).
        var p = unit.node.xy;
        var tp1 = new Vector2(p.x, disaster.moveBox.maxY);
        var tp2 = new Vector2(p.x, disaster.moveBox.minY);
        if (Vector2.Distance(p, tp1) > Vector2.Distance(p, tp2))
        {
            _tps.Add(tp1);
            _tps.Add(tp2);
            _tps.Add(p);
        }
        else
        {
            _tps.Add(tp2);
            _tps.Add(tp1);
            _tps.Add(p);
        }

        changeTp();
    }

    private void changeTp()
    {
        // After the last waypoint the skill moves to Over instead of picking a new leg.
        if (_tpIndex >= _tps.Count)
        {
            status = DisasterSkill11Status.Over;
            return;
        }
        _tp = _tps[_tpIndex];
        _sp = unit.node.xy;
        _distance = Vector2.Distance(_sp, _tp);
        disaster.updateVelocity(Vector2Convert.radian(_sp, _tp, 0));
        // The index now points past the leg just started, so the next call takes the following
        // waypoint.
        ++_tpIndex;
    }
}

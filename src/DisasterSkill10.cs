/*
 * Runs a skill in which the disaster vanishes, reappears on the opposite side edge of its move box
 * and dashes along a zigzag of edge points. startWithUnit builds two nine-point zigzags from the
 * box edges. Prepare picks the nearest whole-step point, mirrors it across the box and starts the
 * disappear animation; PrepareOver moves the node there and plays the appear animation. Each entry
 * to Stay aims at the next zigzag point until three entries have been made. Ending a drag
 * mid-skill restarts from Prepare at the dropped position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class DisasterSkill10Object
{
    public int type;//1点 2线
    public Vector2 vector;
}

public class DisasterSkill10 : DisasterSkill
{
    private float _currentDelay;
    private float _delay;

    private float _currentTime;
    private float _time;

    private Vector2 _sp;
    private Vector2 _tp;

    private int _diffIndex;
    private int _currIndex;

    private int _currentCount;
    private int _count;

    private float _distance;

    /// <summary>
    /// _points holds both zigzags, _points1 first; _currentPoints is the one being walked.
    /// </summary>
    private ExtendList<DisasterSkill10Object> _points;
    private ExtendList<DisasterSkill10Object> _points1;
    private ExtendList<DisasterSkill10Object> _points2;

    private ExtendList<DisasterSkill10Object> _currentPoints;

    private DisasterSkill10Status _status;
    private DisasterSkill10Status status
    {
        get
        {
            return _status;
        }
        set
        {
            // There is no same-value guard: assigning Stay or Prepare again re-runs its branch,
            // which is how legs advance and drags restart.
            var beforeStatus = _status;
            _status = value;
            _currentDelay = 0;

            if (_status == DisasterSkill10Status.None)
            {
                //holdAni
                disasterNodeObject.playHoldAni();
                //disStopGoAni
                stopMoveRate();
            }
            else if (_status == DisasterSkill10Status.Prepare)
            {
                // Only a start from None registers the skill and sets the ignore flags; a restart
                // after a drag only recomputes the path.
                if (beforeStatus == DisasterSkill10Status.None)
                {
                    _currentTime = 0;
                    _time = skillDelay;
                    //disGoAni
                    startMoveRate();
                    disaster.registerSkill(false);
                    disaster.ignoreContactSpace = true;
                    disaster.ignoreHomingFollow = true;
                }

                // The leg counter restarts on every Prepare, including restarts after a drag.
                _currentCount = 0;
                _count = 3;

                pickAppearPoint(float.MaxValue);
                void pickAppearPoint(float minDistance)
                {
                    _sp = unit.node.xy;
                    DisasterSkill10Object curPoint = null;
                    foreach (var point in _points.ToArray)
                    {
                        if (point.type != 2)
                        {
                            var distance = Vector2.Distance(point.vector, _sp);
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                _tp = point.vector;
                                curPoint = point;
                            }
                        }
                    }

                    // The nearest point is mirrored to the other side edge, keeping its y;
                    // FloatConvert.isZero decides whether x is on minX.
                    if (FloatConvert.isZero(_tp.x - disaster.moveBox.minX))
                    {
                        _tp = new Vector2(disaster.moveBox.maxX, _tp.y);
                    }
                    else
                    {
                        _tp = new Vector2(disaster.moveBox.minX, _tp.y);
                    }

                    // The mirrored position is a type 1 point of the other list. For example,
                    // (minX, minY) at index 0 of _points1 becomes (maxX, minY), index 0 of
                    // _points2.
                    foreach (var point in _points.ToArray)
                    {
                        if (point.type != 2 && point.vector == _tp)
                        {
                            curPoint = point;
                            break;
                        }
                    }

                    //判断那个数组
                    _currentPoints = _points1.Contains(curPoint) ? _points1 : _points2;

                    _currIndex = _currentPoints.IndexOf(curPoint);
                    // The walk heads toward the farther end: with 9 points, index 4 or below steps
                    // +1 and anything above 4 steps -1.
                    _diffIndex = _currIndex > _currentPoints.Count / 2 ? -1 : 1;

                    disaster.skillSpeedMulObj.set("skill", 0);
                    _delay = disasterNodeObject.playDisappearAni();
                }
            }
            else if (_status == DisasterSkill10Status.PrepareOver)
            {
                // The node is moved to the mirrored point once the disappear animation's time has
                // passed.
                disasterNode.xy = _tp;
                _delay = disasterNodeObject.playAppearAni();
            }
            else if (_status == DisasterSkill10Status.Stay)
            {
                disasterNodeObject.playHoldAni();

                disaster.skillSpeedMulObj.set("skill", 1);

                _currIndex += _diffIndex;

                // At either end the direction flips and the index steps back inside the list.
                if (_currIndex < 0)
                {
                    _diffIndex *= -1;
                    _currIndex += _diffIndex;
                }
                else if (_currIndex >= _currentPoints.Count)
                {
                    _diffIndex *= -1;
                    _currIndex += _diffIndex;
                }

                var point = _currentPoints[_currIndex];
                _tp = point.vector;

                _sp = unit.node.xy;
                // The leg ends in update once the unit is _distance away from _sp.
                _distance = Vector2.Distance(_sp, _tp);

                disaster.updateVelocity(Vector2Convert.radian(_sp, _tp, 0));

                // Example: appearing at index 2 and stepping +1, the entries aim at 3, 4 and 5.
                // The third entry reaches _count and ends the skill at once, so update times two
                // legs.
                ++_currentCount;
                if (_currentCount >= _count)
                {
                    status = DisasterSkill10Status.Over;
                }
            }
            else if (_status == DisasterSkill10Status.Over)
            {
                // Ends by falling straight to None, which plays the hold animation and calls
                // stopMoveRate.
                disaster.removeRegisterSkill(true);
                disaster.ignoreContactSpace = false;
                disaster.ignoreHomingFollow = false;
                status = DisasterSkill10Status.None;
            }
        }
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        _points = new ExtendList<DisasterSkill10Object>();
        _points1 = new ExtendList<DisasterSkill10Object>();
        _points2 = new ExtendList<DisasterSkill10Object>();
        _currentPoints = new ExtendList<DisasterSkill10Object>();
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);


        var count = 4;

        var density = 1f / count;

        var minX = disaster.moveBox.minX;
        var minY = disaster.moveBox.minY;
        var maxX = disaster.moveBox.maxX;
        var maxY = disaster.moveBox.maxY;
        // With count 4 and box y from 0 to 400, _points1 alternates minX at y 0, 100, 200, 300 and
        // 400 with maxX at y 50, 150, 250 and 350, giving 9 points. _points2 is the mirror,
        // starting at maxX. Only type 1 points serve as appear spots.
        for (int i = 0; i <= count; i++)
        {
            var value = new DisasterSkill10Object();
            value.type = 1;
            value.vector = new Vector2(minX, minY + (maxY - minY) * i * density);
            _points1.Add(value);
            if (i != count)
            {
                var value1 = new DisasterSkill10Object();
                value1.type = 2;
                value1.vector = new Vector2(maxX, minY + (maxY - minY) * (i + 0.5f) * density);
                _points1.Add(value1);
            }
        }

        for (int i = 0; i <= count; i++)
        {
            var value = new DisasterSkill10Object();
            value.type = 1;
            value.vector = new Vector2(maxX, minY + (maxY - minY) * i * density);
            _points2.Add(value);
            if (i != count)
            {
                var value1 = new DisasterSkill10Object();
                value1.type = 2;
                value1.vector = new Vector2(minX, minY + (maxY - minY) * (i + 0.5f) * density);
                _points2.Add(value1);
            }
        }

        //分先后
        _points.AddRange(_points1.list);
        _points.AddRange(_points2.list);

        status = DisasterSkill10Status.None;
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (_status == DisasterSkill10Status.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = DisasterSkill10Status.PrepareOver;
            }
        }
        else if (_status == DisasterSkill10Status.PrepareOver)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = DisasterSkill10Status.Stay;
            }
        }
        else if (_status == DisasterSkill10Status.Stay)
        {
            // While the disaster is dragged the leg does not advance; the drag end restarts
            // Prepare instead.
            if (!disaster.dragging)
            {
                if (Vector2.Distance(unit.node.xy, _sp) >= _distance)
                {
                    status = DisasterSkill10Status.Stay;
                }
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }

    public override void triggerSkill()
    {
        // Only starts from None; later triggers just reach the base hook.
        if (_status == DisasterSkill10Status.None)
        {
            status = DisasterSkill10Status.Prepare;
        }

        base.triggerSkill();
    }

    public override void dragEnd()
    {
        // Any running phase restarts at Prepare, so the path is rebuilt from where the disaster
        // was dropped.
        if (status == DisasterSkill10Status.Prepare ||
            status == DisasterSkill10Status.PrepareOver ||
            status == DisasterSkill10Status.Stay)
        {
            status = DisasterSkill10Status.Prepare;
        }
        base.dragEnd();
    }
}

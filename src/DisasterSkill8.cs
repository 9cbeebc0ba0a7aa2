/*
 * Runs a zigzag movement skill that steers the disaster unit between points on the left and right
 * edges of its move box, bouncing back and forth along one of two mirrored routes. Entering
 * Prepare heads for the nearest full point. Each arrival re-enters Stay, which aims at the next
 * point on the same route. After three legs, or once skillDelay seconds have passed since the
 * start, Over restores the unit and falls to None. A drag ending in Prepare or Stay restarts the
 * route from the drop position without resetting the skill timer.
 */
using UnityEngine;
using System.Collections.Generic;
using EducationUI;

/// <summary>
/// One route point: type 1 marks a point on a quarter line where a route can begin, and type 2
/// marks a half-step point on the opposite edge that is only passed through.
/// </summary>
public class DisasterSkill8Object
{
    public int type;
    public Vector2 vector;
}
public class DisasterSkill8 : DisasterSkill
{
    float _currentTime;
    float _time;
    Vector2 _sp;
    Vector2 _tp;
    int _diffIndex;
    int _currIndex;
    int _currentCount;
    int _count;
    float _distance;
    DisasterSkill8Status _status;
    ExtendList<DisasterSkill8Object> _points;
    ExtendList<DisasterSkill8Object> _points1;
    ExtendList<DisasterSkill8Object> _points2;
    ExtendList<DisasterSkill8Object> _currentPoints;
    DisasterSkill8Status status
    {
        get
        {
            return _status;
        }
        set
        {
            DisasterSkill8Status prevStatus = _status;
            _status = value;
            // startWithUnit also sets None, so the hold animation and stopMoveRate run once before
            // any skill.
            if (_status == DisasterSkill8Status.None)
            {
                disasterNodeObject.playHoldAni();
                stopMoveRate();
            }
            if (_status == DisasterSkill8Status.Prepare)
            {
                if (prevStatus == DisasterSkill8Status.None)
                {
                    _currentTime = 0f;
                    _time = skillDelay;
                    startMoveRate();

                    disaster.registerSkill(true);
                    disaster.ignoreContactSpace = true;
                    disaster.ignoreHomingFollow = true;
                }

                _currentCount = 0;
                _count = 3;
                //search targetpoint
                float minDistance = float.MaxValue;
                _sp = unit.node.xy;
                DisasterSkill8Object target = null;
                foreach (DisasterSkill8Object obj in _points.ToArray)
                {
                    // Half points are skipped, so the route always begins at a type 1 point.
                    if (obj.type == 2) continue;
                    float distance = Vector2.Distance(obj.vector, _sp);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        _tp = obj.vector;
                        target = obj;
                    }
                }

                // The route is the list that owns the chosen point, and the walk goes toward its
                // longer end. Example: with 9 points, Count / 2 is 4, so a start at index 6 walks
                // down (-1) and a start at index 4 walks up (+1).
                _currentPoints = _points1.Contains(target) ? _points1 : _points2;
                _currIndex = _currentPoints.IndexOf(target);
                _diffIndex = _currIndex > _currentPoints.Count / 2 ? -1 : 1;

                _distance = Vector2.Distance(_sp, _tp);
                disaster.updateVelocity(Vector2Convert.radian(_sp, _tp));

            }
            else if(_status == DisasterSkill8Status.Stay)
            {
                // Steps to the next point; an index that leaves the list flips the direction and
                // steps back. Example: from index 8 of 9, 8 + 1 = 9 is out of range, so the
                // direction becomes -1 and the index returns to 8.
                _currIndex += _diffIndex;
                if(_currIndex < 0)
                {
                    _diffIndex *= -1;
                    _currIndex += _diffIndex;
                }
                else if(_currIndex >= _currentPoints.Count)
                {
                    _diffIndex *= -1;
                    _currIndex += _diffIndex;
                }

                DisasterSkill8Object obj = _currentPoints[_currIndex];
                _tp = obj.vector;
                _sp = unit.node.xy;

                _distance = Vector2.Distance(_sp, _tp);
                disaster.updateVelocity(Vector2Convert.radian(_sp, _tp));
                _currentCount++;
                // Each entry into Stay counts one leg, so the third entry since Prepare ends the
                // skill.
                if(_currentCount >= _count)
                {
                    status = DisasterSkill8Status.Over;
                }
            }
            else if (_status == DisasterSkill8Status.Over)
            {
                disaster.removeRegisterSkill(true);
                disaster.ignoreContactSpace = false;
                disaster.ignoreHomingFollow = false;
                status = DisasterSkill8Status.None;
            }
        }
    }
    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        _points = new ExtendList<DisasterSkill8Object>();
        _points1 = new ExtendList<DisasterSkill8Object>();
        _points2 = new ExtendList<DisasterSkill8Object>();
        _currentPoints = new ExtendList<DisasterSkill8Object>();
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        // Each route holds count + 1 full points and count half points, 9 in all for count 4.
        // points1 runs full points up the left edge with halves on the right, and points2 is its
        // mirror image. Example: for minY 0 and maxY 400, full points sit at y 0, 100, 200, 300
        // and 400, and halves at 50, 150, 250 and 350.
        int count = 4;
        float density = 1f / count;
        float minX = disaster.moveBox.minX;
        float minY = disaster.moveBox.minY;
        float maxX = disaster.moveBox.maxX;
        float maxY = disaster.moveBox.maxY;
        for (int i = 0; i <= count; i++)
        {

            DisasterSkill8Object point = new DisasterSkill8Object();
            point.type = 1;
            point.vector = new Vector2(minX, minY + (maxY - minY) * i * density);
            _points1.Add(point);

            if (i != count)
            {

                DisasterSkill8Object halfPoint = new DisasterSkill8Object();
                halfPoint.type = 2;
                halfPoint.vector = new Vector2(maxX, minY + (maxY - minY) * (i + 0.5f) * density);
                _points1.Add(halfPoint);
            }
        }

        for (int i = 0; i <= count; i++)
        {

            DisasterSkill8Object point = new DisasterSkill8Object();
            point.type = 1;
            point.vector = new Vector2(maxX, minY + (maxY - minY) * i * density);
            _points2.Add(point);

            if (i != count)
            {

                DisasterSkill8Object halfPoint = new DisasterSkill8Object();
                halfPoint.type = 2;
                halfPoint.vector = new Vector2(minX, minY + (maxY - minY) * (i + 0.5f) * density);
                _points2.Add(halfPoint);
            }
        }

        // The combined list is searched for the start point. Both routes still hold their own
        // points, so the owning route can be found afterwards.
        _points.AddRange(_points1.list);
        _points.AddRange(_points2.list);

        status = DisasterSkill8Status.None;
    }
    public override void update(float dt)
    {
        base.update(dt);

        if(_status == DisasterSkill8Status.Prepare || _status == DisasterSkill8Status.Stay)
        {
            if (disaster.dragging) return;
            if (Vector2.Distance(unit.node.xy, _sp) >= _distance)
            {
                status = DisasterSkill8Status.Stay;
            }
        }
        
        // The skill timer runs in both Prepare and Stay, so travel time counts toward skillDelay.
        if (_status != DisasterSkill8Status.None)
        {
            _currentTime += dt;
            if (_currentTime >= _time)
            {
                status = DisasterSkill8Status.Over;
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }
    public override void triggerSkill()
    {   
        if(status == DisasterSkill8Status.None)
        {
            status = DisasterSkill8Status.Prepare;
        }
        base.triggerSkill();
    }
    public override void dragEnd()
    {
        if(status == DisasterSkill8Status.Prepare || status == DisasterSkill8Status.Stay)
        {
            status = DisasterSkill8Status.Prepare;
        }
        base.dragEnd();
    }
}

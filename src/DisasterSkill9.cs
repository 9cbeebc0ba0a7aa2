/*
 * Runs an airship skill that also launches small airships while idle. In None, it spawns a
 * scaled-down airship every holdInterval. When triggered, it plays an appear animation and zigzags
 * between the bottom and top edges of its move box. Once the appear animation has finished, it
 * spawns full-size airships every interval at one of three x offsets. The skill ends only on its
 * skillDelay timer and then plays a disappear animation. status steers movement and timing,
 * animeStatus sequences the animations and skill registration, and update advances both.
 */
using UnityEngine;
using System.Collections.Generic;
using EducationUI;
/// <summary>
/// Route point: type 1 points can start a route, and type 2 points on the opposite edge are only
/// passed through.
/// </summary>
public class DisasterSkill9Object
{
    public int type;
    public Vector2 vector;
}
public class DisasterSkill9 : DisasterSkill
{

    float _currentAnimeDelay;
    float _animeDelay;
    float _currentInterval;
    float _interval;
    float _currentTime;
    float _time;
    Vector2 _sp;
    Vector2 _tp;
    int _diffIndex;
    int _currIndex;
    int _currentCount;
    int _count;
    float _distance;
    DisasterSkill9Status _status;
    DisasterSkill9AnimeStatus _animeStatus;
    ExtendList<DisasterSkill9Object> _points;
    ExtendList<DisasterSkill9Object> _points1;
    ExtendList<DisasterSkill9Object> _points2;
    ExtendList<DisasterSkill9Object> _currentPoints;
    DisasterSkill9Status status
    {
        get
        {
            return _status;
        }
        set
        {
            DisasterSkill9Status prevStatus = _status;
            _status = value;
            // Every return to None switches airship drops back to the idle interval. A disappear
            // animation still playing is left to the anime state, which holds once it ends.
            if (_status == DisasterSkill9Status.None)
            {
                _currentInterval = 0f;
                _interval = disasterData.skillConfig.holdInterval;
                if (_animeStatus != DisasterSkill9AnimeStatus.Over)
                    disasterNodeObject.playHoldAni();
                stopMoveRate();
            }
            if (_status == DisasterSkill9Status.Prepare)
            {
                // Only a start from None resets the skill timer, begins the appear animation and
                // switches drops to the skill interval. A drag that sends the unit back to Prepare
                // keeps them.
                if (prevStatus == DisasterSkill9Status.None)
                {
                    _currentTime = 0f;
                    _time = skillDelay;
                    startMoveRate();

                    animeStatus = DisasterSkill9AnimeStatus.Prepare;

                    disaster.ignoreContactSpace = true;
                    disaster.ignoreHomingFollow = true;

                    _currentInterval = 0f;
                    _interval = disasterData.skillConfig.interval;
                }

                _currentCount = 0;
                // With no leg limit, the route keeps bouncing until the skill timer ends the
                // skill.
                _count = int.MaxValue;
                //search targetpoint
                float minDistance = float.MaxValue;
                _sp = unit.node.xy;
                DisasterSkill9Object target = null;
                foreach (DisasterSkill9Object obj in _points.ToArray)
                {
                    // Half points are skipped, so the route starts at a type 1 point.
                    if (obj.type == 2) continue;
                    float distance = Vector2.Distance(obj.vector, _sp);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        _tp = obj.vector;
                        target = obj;
                    }
                }

                // The route is the list that owns the chosen point. With 5 points, Count / 2 is 2,
                // so indices 3 and 4 walk down and indices 0 to 2 walk up.
                _currentPoints = _points1.Contains(target) ? _points1 : _points2;
                _currIndex = _currentPoints.IndexOf(target);
                _diffIndex = _currIndex > _currentPoints.Count / 2 ? -1 : 1;

                _distance = Vector2.Distance(_sp, _tp);
                disaster.updateVelocity(Vector2Convert.radian(_sp, _tp));
            }
            else if(_status == DisasterSkill9Status.Stay)
            {
                // Steps to the next point and reverses at either end. Example: from index 0
                // walking down, -1 flips the direction to +1 and the index returns to 0.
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

                DisasterSkill9Object obj = _currentPoints[_currIndex];
                _tp = obj.vector;
                _sp = unit.node.xy;

                _distance = Vector2.Distance(_sp, _tp);
                disaster.updateVelocity(Vector2Convert.radian(_sp, _tp));

                _currentCount++;
                if(_currentCount >= _count)
                {
                    status = DisasterSkill9Status.Over;
                }
            }
            else if (_status == DisasterSkill9Status.Over)
            {
                // The disappear animation starts and unregisters the skill before None is set. The
                // None branch then sees the Over animation and does not replace it with the hold
                // animation.
                animeStatus = DisasterSkill9AnimeStatus.Over;
                disaster.ignoreContactSpace = false;
                disaster.ignoreHomingFollow = false;
                status = DisasterSkill9Status.None;
            }

        }
    }


    DisasterSkill9AnimeStatus animeStatus
    {
        get
        {
            return _animeStatus;
        }
        set
        {
            _animeStatus = value;
            // Every animation change restarts the animation timer. Prepare and Over store the
            // length returned by the animation call as the time to wait.
            _currentAnimeDelay = 0f;
            if(_animeStatus == DisasterSkill9AnimeStatus.None)
            {
                disasterNodeObject.playHoldAni();


            }

            else if(_animeStatus == DisasterSkill9AnimeStatus.Prepare)
            {
                // The skill is registered as the appear animation starts and unregistered as the
                // disappear animation starts.
                disaster.registerSkill(false);
                _animeDelay = disasterNodeObject.playAppearAni();
            }
            else if (_animeStatus == DisasterSkill9AnimeStatus.Stay)
            {
                disasterNodeObject.playHoldAni();
            }
            else if (_animeStatus == DisasterSkill9AnimeStatus.Over)
            {
                _animeDelay = disasterNodeObject.playDisappearAni();
                disaster.removeRegisterSkill(false);
            }
        }
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        _points = new ExtendList<DisasterSkill9Object>();
        _points1 = new ExtendList<DisasterSkill9Object>();
        _points2 = new ExtendList<DisasterSkill9Object>();
        _currentPoints = new ExtendList<DisasterSkill9Object>();
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        // Each route has count + 1 full points and count half points, 5 in all for count 2.
        // points1 runs full points along the bottom edge with halves along the top, and points2 is
        // its mirror. Example: for minX 0 and maxX 400, full points sit at x 0, 200 and 400, and
        // halves at 100 and 300.
        int count = 2;
        float density = 1f / count;
        float minX = disaster.moveBox.minX;
        float minY = disaster.moveBox.minY;
        float maxX = disaster.moveBox.maxX;
        float maxY = disaster.moveBox.maxY;
        for (int i = 0; i <= count; i++)
        {

            DisasterSkill9Object point = new DisasterSkill9Object();
            point.type = 1;
            point.vector = new Vector2(minX + (maxX - minX) * i * density, minY);
            _points1.Add(point);

            if (i != count)
            {

                DisasterSkill9Object halfPoint = new DisasterSkill9Object();
                halfPoint.type = 2;
                halfPoint.vector = new Vector2(minX + (maxX - minX) * (i + 0.5f) * density, maxY);
                _points1.Add(halfPoint);
            }
        }

        for (int i = 0; i <= count; i++)
        {

            DisasterSkill9Object point = new DisasterSkill9Object();
            point.type = 1;
            point.vector = new Vector2(minX + (maxX - minX) * i * density, maxY);
            _points2.Add(point);

            if (i != count)
            {

                DisasterSkill9Object halfPoint = new DisasterSkill9Object();
                halfPoint.type = 2;
                halfPoint.vector = new Vector2(minX + (maxX - minX) * (i + 0.5f) * density, minY);
                _points2.Add(halfPoint);
            }
        }


        _points.AddRange(_points1.list);
        _points.AddRange(_points2.list);

        status = DisasterSkill9Status.None;
    }
    public override void update(float dt)
    {
        base.update(dt);

        // Arrival starts the next leg; dragging pauses this check.
        if (_status == DisasterSkill9Status.Prepare || _status == DisasterSkill9Status.Stay)
        {
            if (disaster.dragging) return;
            if (Vector2.Distance(unit.node.xy, _sp) >= _distance)
            {
                status = DisasterSkill9Status.Stay;
            }
        }

        // Idle drops use holdInterval, which the None branch of the status setter loaded.
        if (_status == DisasterSkill9Status.None)
        {
            _currentInterval += dt;
            if(_currentInterval >= _interval)
            {
                _currentInterval = 0f;
                createNode();
            }
        }

        else
        {
            _currentTime += dt;
            // If the timer ends the skill here, the animation state is already Over, so the drop
            // check below does not fire in the same frame.
            if (_currentTime >= _time)
            {
                status = DisasterSkill9Status.Over;
            }

            // Skill drops wait until the appear animation has finished; their counter was reset to
            // 0 at the start.
            if(_animeStatus == DisasterSkill9AnimeStatus.Stay)
            {
                _currentInterval += dt;
                if (_currentInterval >= _interval)
                {
                    _currentInterval = 0f;
                    createNode(true);
                }
            }

        }

        
        // The animation state advances on its own, so the disappear animation finishes while idle
        // drops have already resumed.
        if(_animeStatus == DisasterSkill9AnimeStatus.Prepare)
        {
            _currentAnimeDelay += dt;
            if(_currentAnimeDelay >= _animeDelay)
            {
                animeStatus = DisasterSkill9AnimeStatus.Stay;
            }
        }
        else if (_animeStatus == DisasterSkill9AnimeStatus.Over)
        {
            _currentAnimeDelay += dt;
            if (_currentAnimeDelay >= _animeDelay)
            {
                animeStatus = DisasterSkill9AnimeStatus.None;
            }
        }
    }

    public override void stop()
    {
        base.stop();
    }
    public override void triggerSkill()
    {   
        if(status == DisasterSkill9Status.None)
        {
            status = DisasterSkill9Status.Prepare;
        }
        base.triggerSkill();
    }
    public override void dragEnd()
    {
        if(status == DisasterSkill9Status.Prepare || status == DisasterSkill9Status.Stay)
        {
            status = DisasterSkill9Status.Prepare;
        }
        base.dragEnd();
    }
    void createNode(bool isSkill = false)
    {
        EducationUI.DisasterAirshipNode node = EducationUI.DisasterAirshipNode.CreateInstance();
        mainNode.worldNode.disasterEffectNode.AddChild(node);

        // Skill airships are offset from the disaster's y by half its height and drawn at full
        // scale; idle ones use 0.65 of the height and 0.65 scale.
        node.y = disasterNode.y + disasterNode.actualHeight * (isSkill ? 0.5f : 0.65f);
        node.x = disasterNode.x;
        if (isSkill)
        {
            // The random index modulo 3 chooses the centre, 100 to the left or 100 to the right.
            int index = IntConvert.toWDRandomIndex(100) % 3;
            if (index == 0)
            {
                node.x = disasterNode.x;
            }
            else if (index == 1)
            {
                node.x = disasterNode.x - 100;
            }
            else if (index == 2)
            {
                node.x = disasterNode.x + 100;
            }
        }
        
        node.scale = Vector2.one * (isSkill ? 1f : 0.65f);
        // The callback handed to playMove checks units against this airship's contact box and
        // passes the disaster along.
        node.playMove(() => {
            unitMgr.checkContactByBoxWithDisasterSkill(node.contactBox, disaster);
        });
        
    }
}

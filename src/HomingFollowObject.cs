/*
 * Turns a source unit's heading toward a target in steps no larger than homingAngle, one step
 * every homingInterval seconds. The listener supplies the source unit, its current heading and the
 * target, and it receives each new heading through homingFollowUpdateLinearVelocity. Each update
 * refreshes the target through the targetUnit setter, which recomputes the remaining turn and its
 * sign. start must run first to load the parameters and enable homing.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomingFollowObject
{
    public HomingFollowDelegate listener;
    float _homingInterval;
    float _homingRadian;
    float _currentHomingInterval;
    float _currentHomingRadianScale;
    float _homingTargetRadian;
    public Unit targetUnit
    {
        set
        {
            _targetUnit = value;

            // A null target keeps the last aim point, so homing continues toward where the target
            // was.
            targetExist = _targetUnit != null;

            if(targetExist)
            {
                homingTargetVec = _targetUnit.center;
            }
        }
    }
    Vector2 _homingTargetVec;
    Vector2 homingTargetVec
    {
        get
        {
            return _homingTargetVec;
        }
        set
        {
            _homingTargetVec = value;
            Vector2 sv = listener.homingFollowSourceUnit().center;;
            float radian = listener.homingFollowSourceUnitRadian();
            float tRadian = Vector2Convert.radian(sv, _homingTargetVec);
            float cRadian = Vector2Convert.radian(sv, Mathf.Cos(radian), Mathf.Sin(radian), _homingTargetVec);
            // When the heading is vertical, sin(radian + c) and sin(radian - c) are equal, so
            // cosines are compared to tell the turn direction; otherwise sines are compared.
            // Values are scaled by 100 and converted to int so that near matches count as equal.
            // If neither matches, the previous turn is kept.
            if (Mathf.Abs(ObjectConvert.toInt(FloatConvert.toAngle(radian))) % 180 == 90)
            {
                int tt0 = ObjectConvert.toInt(Mathf.Cos(tRadian) * 100);
                int tt1 = ObjectConvert.toInt(Mathf.Cos(radian + cRadian) * 100);
                int tt2 = ObjectConvert.toInt(Mathf.Cos(radian - cRadian) * 100);
                if (tt0 == tt1)
                {
                    _homingTargetRadian = cRadian;
                    _currentHomingRadianScale = 1;
                }
                else if (tt0 == tt2)
                {
                    _homingTargetRadian = -cRadian;
                    _currentHomingRadianScale = -1;
                }
            }
            else
            {

                int tt0 = ObjectConvert.toInt(Mathf.Sin(tRadian) * 100);
                int tt1 = ObjectConvert.toInt(Mathf.Sin(radian + cRadian) * 100);
                int tt2 = ObjectConvert.toInt(Mathf.Sin(radian - cRadian) * 100);
                if (tt0 == tt1)
                {
                    _homingTargetRadian = cRadian;
                    _currentHomingRadianScale = 1;
                }
                else if (tt0 == tt2)
                {
                    _homingTargetRadian = -cRadian;
                    _currentHomingRadianScale = -1;
                }
            }
        }
    }
    float _targetRadian;
    public float targetRadian
    {   
        get
        {
            return _targetRadian;
        }
    }
    
    Unit _targetUnit;
    bool targetExist;
    bool _canHoming;
    public void start(Dictionary<string, object> parameters)
    {
        updateParams(parameters);
        _canHoming = true;
    }
    public void update(float dt)
    {
        targetUnit = listener.homingFollowTargetUnit();
        if(_canHoming)
        {
            _currentHomingInterval += dt;
            if(_currentHomingInterval >= _homingInterval)
            {
                _currentHomingInterval = 0f;
                // A zero aim point means no target has been seen yet.
                if(_homingTargetVec != Vector2.zero)
                {
                    updateHomingRadian();
                }
            }
        }
    }
    public void stop()
    {

    }

    void updateHomingRadian()
    {
        if(FloatConvert.isZero(Mathf.Abs(_homingTargetRadian)))
        {
            return;
        }
        // Each step turns by at most _homingRadian in the direction given by the scale. Example:
        // 0.5 rad remaining with homingAngle 10 (about 0.175 rad) turns 0.175, then 0.175, then
        // 0.15.
        float trRadian = Mathf.Min(Mathf.Abs(_homingTargetRadian), Mathf.Abs(_homingRadian)) * _currentHomingRadianScale;
        float targetRadian = listener.homingFollowSourceUnitRadian() + trRadian;
        listener.homingFollowUpdateLinearVelocity(targetRadian);

        _targetRadian = targetRadian;

        _homingTargetRadian -= trRadian;

        // Once the turn is used up, the remaining turn is recomputed from the current heading,
        // using the target if one is present.
        if (FloatConvert.isZero(Mathf.Abs(_homingTargetRadian)))
        {
            if (targetExist)
            {
                homingTargetVec = _targetUnit.center;
            }
            else
            {
                homingTargetVec = _homingTargetVec;
            }
        }
    }


    float _currentHomingDelay;
    void updateParams(Dictionary<string, object> parameters)
    {
        _currentHomingDelay = 0f;
        _currentHomingInterval = 0f;
        // A zero scale keeps every step at zero until the aim setter picks a direction.
        _currentHomingRadianScale = 0f;
        _homingInterval = DictionaryConvert.floatValue(parameters, "homingInterval");
        _homingRadian = FloatConvert.toRadian(DictionaryConvert.floatValue(parameters, "homingAngle"));
    }
}

/*
 * Reflects a moving unit off the edges of its space. checkContactSpace records which edge was hit.
 * The next update computes the bounce, stores the reflected heading and tells the listener when it
 * succeeds. A config's count limits successful rebounds, and the parameterless constructor allows
 * int.MaxValue.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReboundObject
{
    public ReboundObjectDelegate listener;
    bool _needRebound;
    int _reboundHashCode;
    int _prevReboundHashCode;
    public Unit unit;

    public float reboundTRadian
    {
        get;
        private set;
    }
    public int reboundMAngle
    {
        get;
        private set;
    }

    public Vector3 reboundPoint
    {
        get;
        private set;
    }
    int _currentCount;
    int _count;
    Dictionary<string, object> _config;
    public ReboundObject(Dictionary<string, object> parameters)
    {
        _config = parameters;
        _count = DictionaryConvert.intValue(_config, "count");
    }
    public ReboundObject()
    {
        _config = null;
        _count = int.MaxValue;
    }
    public void start()
    {
        _currentCount = 0;
    }
    public void update(float dt)
    {
        if (!_needRebound) return;
        if (listener != null && checkRebound())
        {
            listener.reboundSucc();
        }
        // The pending contact is cleared whether or not the rebound was accepted.
        _needRebound = false;
        _reboundHashCode = 0;
    }
    bool checkRebound()
    {
        // Once the configured number of rebounds is used up, walls no longer reflect the unit.
        if (_currentCount >= _count) return false;
        float radian = listener.reboundRadian();
        int angle = (ObjectConvert.toInt(FloatConvert.toAngle(radian)) + 180) % 360;
        int reboundMAngle = 0;
        // Each edge maps to a mirror angle, which is then jittered by a random number of degrees
        // in either direction.
        if (_reboundHashCode == HashCode.Left)
        {
            reboundMAngle = 0;
        }
        else if (_reboundHashCode == HashCode.Right)
        {
            reboundMAngle = 180;
        }
        else if (_reboundHashCode == HashCode.Top)
        {
            reboundMAngle = 270;
        }
        else if (_reboundHashCode == HashCode.Bottom)
        {
            reboundMAngle = 90;
        }
        reboundMAngle += IntConvert.toCCRandomIndex(10) * (IntConvert.toCCRandomIndex(2) == 0 ? 1 : -1);
        float reboundMRadian = IntConvert.toRadian(reboundMAngle);
        // A reversed heading more than 90 degrees from the mirror angle means the unit is already
        // moving away, so no rebound happens.
        if (ObjectConvert.toInt(Mathf.Abs(FloatConvert.toAngle(Vector3Convert.radian(Vector3.zero, Mathf.Cos(radian + FC.PI), Mathf.Sin(radian + FC.PI), FloatConvert.toV3(reboundMRadian))))) % 360 > 90)
        {
            return false;
        }
        // Reflects the reversed heading about the mirror angle. Example: heading 30 degrees into
        // the Right edge (180, no jitter) gives a reversed angle of 210 and a new heading of 360 -
        // 210 = 150.
        float reboundTRadian = IntConvert.toRadian(reboundMAngle * 2 - angle);

        _currentCount++;

        _prevReboundHashCode = _reboundHashCode;

        this.reboundMAngle = reboundMAngle;
        this.reboundTRadian = reboundTRadian;
        return true;
    }
 
    

    public void checkContactSpace(int hashCode)
    {
        // A repeat contact with the edge just bounced off is ignored, so one wall does not reflect
        // the unit twice in a row. The zero check admits the first contact.
        if(hashCode != _prevReboundHashCode || (_reboundHashCode == 0 && _prevReboundHashCode == 0))
        {
            _needRebound = true;
            _reboundHashCode = hashCode;
        }
    }
}

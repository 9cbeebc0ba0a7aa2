/*
 * A timed multiplier. While it is active, multiple and interval return their stored values;
 * otherwise they return 1 and 0. setRemainTime and its wrappers start or end the timer and raise
 * onExpireChange. update counts remainTime down and can also fire a repeating interval callback
 * whose count, once used up, ends the timer early. Perpetual instances keep their multiple and
 * ignore update.
 */
using DG.Tweening;

public class ResourceMultipleData
{
    public enum MultipleType
    {
        None = 0,
        Output = 1,
        Speedup = 2,
        HumanExplosion = 3,
        SpaceSkill = 4,
    }
    
    public float multiple
    {
        // Perpetual wins over expiry; an expired non-perpetual instance reports 1, so multiplying
        // by it has no effect.
        get => isPerpetual || isExpired == false ? _multiple : 1;
        set => _multiple = value;
    }
    private float _multiple;
    public double expireTime { get; private set; }
    
    public bool expireChanged { get; private set; }

    private float _interval;
    private float _currentInterval;
    public int intervalCount;
    public bool intervalSuccess;
    
    public float interval
    {
        get => isExpired == false ? _interval : 0;
        set => _interval = value;
    }

    public double remainTime;
    public double remainUpperLimitTime;
    public bool isExpired;
    
    public bool isPerpetual;

    public ResourceMultipleData()
    {
        // Starts expired, so multiple reads 1 until a positive remaining time is set.
        isExpired = true;
    }

    public event OnExpireChange onExpireChange;
    public event OnExpireOver onExpireOver;
    public event OnExpireCallByInterval onExpireCallByInterval;
    public event OnExpireHandle onExpireHandle;
    
    public int type;
    
    public string module;

    public double pauseTime;

    public void update(float dt)
    {
        if (isPerpetual) return;
        
        if (isExpired == false)
        {
            updateInterval(dt);
        }
        
        // Checked again because the interval step may have expired it in this same call.
        if (isExpired == false)
        {
            updateOver(dt);
        }
    }

    private void updateInterval(float dt)
    {
        if (FloatConvert.isZero(_interval)) return;
        
        _currentInterval += dt;

        if (_currentInterval < _interval) return;

        _currentInterval = 0;
        
        var newSuccess = false;
        // Handlers can report success through the ref flag.
        if (onExpireCallByInterval != null) onExpireCallByInterval(this, ref newSuccess);

        // A count of zero or less keeps the interval callback running with no limit.
        if (intervalCount <= 0) return;
        
        // With intervalSuccess set, only ticks a handler marks as successful count down; otherwise
        // every tick does. A count of 2 with intervalSuccess and results false, true, true ends on
        // the third tick.
        if (!intervalSuccess || (intervalSuccess & newSuccess))
        {
            intervalCount--;
        }
        
        if (intervalCount == 0)
        {
            remainTime = 0;
            expireTime = NTPManager.Instance.doubleTime;
            expireChanged = true;
            isExpired = true;
            
            if (onExpireOver != null) onExpireOver(this);

        }

    }

    private void updateOver(float dt)
    {
        // Counts down by frame time, not by the clock; refreshExpireTime and updateRemainTimeEvent
        // bring it back in line with expireTime.
        remainTime -= dt;
			
        if (remainTime > 0) return;
        
        expireChanged = true;
        isExpired = true;
        
        if (onExpireOver != null) onExpireOver(this);

        
    }
    
    public void setExpireTime(double time)
    {
        // Turns an absolute time into a remaining time against network time.
        var nowTime = NTPManager.Instance.doubleTime;

        setRemainTime(time - nowTime);
    }
    

    public void updateRemainTimeEvent()
    {
        var nowTime = NTPManager.Instance.doubleTime;

        setRemainTime(expireTime - nowTime);
    }

    /// <summary>
    /// Adds to the current remaining time with the cap still applied, so 3300 plus 600 under a 3600
    /// cap gives 3600.
    /// </summary>
    public void addRemainTime(double time)
    {
        setRemainTime(remainTime + time);
    }
    
    public void setRemainTime(double time)
    {
        // A non-positive time expires the timer and zeroes both times. A positive time is capped
        // by remainUpperLimitTime when that is set, so a cap of 3600 turns 4200 into 3600, and
        // expireTime becomes now plus the result.
        var isExpiredOld = isExpired;
        
        var nowTime = NTPManager.Instance.doubleTime;

        if (time <= 0)
        {
            expireTime = 0;
            remainTime = 0;
            isExpired = true;
        }
        else
        {
            if (remainUpperLimitTime > 0)
            {
                time = Mathd.Min(time, remainUpperLimitTime);
            }
            
            remainTime = time;
            expireTime = nowTime + remainTime;
            isExpired = false;
        }

        // True only when the active/expired state flipped; onExpireChange is raised either way.
        expireChanged = isExpired != isExpiredOld;

        if (onExpireChange != null) onExpireChange(this);
    }

    public void preloadOver()
    {
        if (onExpireHandle != null) onExpireHandle(this, true);
    }
    
    public void refreshExpireTime(bool focusStatus)
    {
        // Acts only when focus is regained. Remaining time is recomputed from expireTime, so time
        // that passed without update calls is counted. If expireTime is 0 the result is negative
        // and the timer stays expired.
        if (focusStatus == false) return;
        
        setExpireTime(expireTime);
    }
}

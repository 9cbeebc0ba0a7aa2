/*
 * Singleton clock that corrects device UTC with an offset learned from a server time and posts a
 * notification when the server-zone day rolls over. Setting ServerTime stores the offset and
 * starts a repeating one-second FairyGUI timer. CheckZeroTime compares the corrected current time
 * with the stored next-midnight stamp. Once that stamp is passed, it posts PassZeroTime and
 * re-arms for the next day.
 */
using System;		
using UnityEngine;
using GameLib.NotificationCenter;

public class NTPNotification {
    public const string PassZeroTime = "PassZeroTimeNotification";
}


public class NTPManager {
    public const int DayTicks = 86400;
    public const int ServerTimeZone = 8;
    /// <summary>
    /// Eight hours in seconds (8 × 3600 = 28800), matching ServerTimeZone.
    /// </summary>
    public static int ServerTimeOffset = 28800;
    public static System.DateTime UnixDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
    public static System.DateTime ServerDateTime = UnixDateTime.AddSeconds(ServerTimeOffset);
    private static readonly NTPManager _instance = new NTPManager();

    public double ServerTime
    {
        set
        {
            _serverTime = value;
            // The offset is server seconds minus device seconds since the epoch; a server time of
            // 1000 with the device at 990 gives +10, which every NowTime read adds to UtcNow.
            _networkOffset = _serverTime - (System.DateTime.UtcNow - UnixDateTime).TotalSeconds;
            hasRegisterTimer = true;
        }
        get { return _serverTime; }
    }

    /// <summary>
    /// 系统时间 
    /// </summary>
    public System.DateTime NowTime
    {
        get {
            return System.DateTime.UtcNow.AddSeconds(_networkOffset);
        }
    }
    private double _networkOffset;
    private double _serverTime;

    public System.DateTime ServerNowTime
    {
        get {
            // Adds eight hours so that .Date in ZeroTimeStamp cuts at the server zone's midnight
            // rather than UTC midnight.
            return System.DateTime.UtcNow.AddSeconds(_networkOffset + ServerTimeZone * 60 * 60);
        }
    }

    public int ZeroTimeStamp {
        get {
            var now = ServerNowTime;
            // Takes the next server-zone midnight and converts it with ServerDateTime as the base.
            now = now.Date;
            return DateTimeConvert.greenwichTimestampInt(now.AddDays(1), ServerDateTime); 
        }
    }

    private int _zeroTimeStamp;

    private NTPManagerStep _step;

    private int _time;
    public int time
    {
        // Every time-returning getter also stores the truncated value in _time.
        get { _time = (int)millisecondTime; return _time; }
    }

    private const int _zeroTimeSensitivity = 2;
    public float floatTime
    {
        get { double temp = millisecondTime; _time = (int)temp; return (float)temp; }
    }

    public double doubleTime
    {
        get { double temp = millisecondTime; _time = (int)temp; return temp; }
    }

    public double millisecondTime
    {
        get
        {
            return DateTimeConvert.greenwichTimestamp(NowTime);
        }
    }

    private bool _hasRegisterTimer;
    protected bool hasRegisterTimer
    {
        get { return this._hasRegisterTimer; }
        set
        {
            // Acts only on a change. Turning it on captures the next-midnight stamp and adds a
            // timer with a 1-second interval and repeat 0, which FairyGUI repeats without end.
            if (this._hasRegisterTimer == value) return;
            this._hasRegisterTimer = value;
            if (_hasRegisterTimer) {
                _zeroTimeStamp = ZeroTimeStamp;
                FairyGUI.Timers.inst.Add(1, 0, CheckZeroTime);
            } else {
                FairyGUI.Timers.inst.Remove(CheckZeroTime);
            }
        }
    }

    ~NTPManager() {
        FairyGUI.Timers.inst.Remove(CheckZeroTime);
    }

    void CheckZeroTime(object param) {
        // Fires only after the current time is more than 2 past the stored midnight stamp.
        if (_zeroTimeStamp + _zeroTimeSensitivity < time)
        {
            NotificationCenter.Default.Post(NTPNotification.PassZeroTime);
            ResetZeroTime();
        }
    }

    void ResetZeroTime() {
        // Switching off and then on removes the timer and re-adds it with a fresh stamp. Setting
        // true alone would do nothing, because the setter skips unchanged values.
        hasRegisterTimer = false;
        hasRegisterTimer = true;
    }

    private NTPManager() { }

    void SetStep(NTPManagerStep step) {
        this._step = step;
        switch (this._step)
        {
            case NTPManagerStep.StepCheckTime:
                break;
        }
    }

    public static NTPManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private string GetOpenDeviceTime(){
        return "0";
    }

    public void CheckTime() {
        SetStep(NTPManagerStep.StepCheckTime);
    }

}

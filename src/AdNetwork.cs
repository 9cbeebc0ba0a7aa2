/*
 * Coordinates the ad slots of one ad network and passes their outcomes up to listeners. AdNetwork
 * keeps its placements in a dictionary keyed by ad type. Base InitData creates that dictionary and
 * subclasses fill it. Each AdPlacement runs its own load, retry, timeout and play states and
 * raises events, which the network re-raises through its own events. ShowVideoAd stores a one-shot
 * callback, and a later play result or request timeout reaches it through SafeResultCallback. The
 * test placements in this file fake loading and playback with timers instead of showing real ads.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameSDK;

/// <summary>
/// These signatures are shared by placements, networks and AdsManager, so a handler at one level
/// can subscribe directly to the level below.
/// </summary>
public delegate void OnRequestAdResult(AdsType type, bool result);
public delegate void OnRequestAdTimeout(AdsType type);
public delegate void OnPlayAdResult(AdsType type, bool result);
public delegate void OnPlayAdEndResult(bool result);


public class AdNetwork
{


    /// <summary>
    /// Stays null until InitData runs. ShowVideoAd treats a null lookup result as "no placement for
    /// this type".
    /// </summary>
    public Dictionary<AdsType, AdPlacement> placements;

    public event OnRequestAdResult requestAdResultEvent;
    public event OnRequestAdTimeout requestAdTimeoutEvent;
    public event OnPlayAdResult playAdResultEvent;
    public event OnPlayAdEndResult playAdEndResultEvent;

    /// <summary>
    /// Holds the callback of the latest accepted ShowVideoAd call. A newer accepted call overwrites
    /// it, and SafeResultCallback clears it before invoking it, so it fires at most once.
    /// </summary>
    protected Action<bool> _resultCallback;


    public AdPlacement interstitialAd
    {
        get
        {
            return placements.objectValue(AdsType.InterstitialAd);
        }
    }

    public AdPlacement rewardedVideoAd
    {
        get
        {
            return placements.objectValue(AdsType.RewardedVideo);
        }
    }


    /// <summary>
    /// Must run before anything else, because every other method dereferences placements.
    /// Subclasses call it first and then add their placements.
    /// </summary>
    public virtual void InitData()
    {
        placements = new Dictionary<AdsType, AdPlacement>();
    }

    /// <summary>
    /// Calls each placement's OnDestroy (which in the shown placements removes their pending
    /// timers) and then drops every subscriber, so no late result reaches a torn-down listener.
    /// </summary>
    public virtual void OnDestroy()
    {
        foreach (var pair in placements)
        {
            pair.Value.OnDestroy();
        }

        requestAdResultEvent = null;
        requestAdTimeoutEvent = null;
        playAdResultEvent = null;
        playAdEndResultEvent = null;
    }

    /// <summary>
    /// Asks every placement for an immediate background load with no pending show, so ads are
    /// preloaded.
    /// </summary>
    public virtual void ScheduleRequestVideoAd()
    {
        foreach (var pair in placements)
        {
            pair.Value.ScheduleRequestVideoAd();
        }
    }

    /// <summary>
    /// Returns false without touching the stored callback when the type has no placement or that
    /// placement is already showing. Otherwise the callback is stored before the show attempt and
    /// stays stored even if the placement returns false. For example, a rewarded slot with nothing
    /// loaded starts a waiting request, and that request's timeout or later play result will still
    /// invoke the callback.
    /// </summary>
    public virtual bool ShowVideoAd(AdsType adsType = AdsType.RewardedVideo, Action<bool> resultCallback = null)
    {
        AdPlacement placement = placements.objectValue(adsType);
        if (placement == null || placement.playStatus == AdsPlayStatus.Show)
            return false;
        _resultCallback = resultCallback;
        return placement.ShowVideoAd();
    }

    /// <summary>
    /// Only forwards the event. A finished load is not the end of a show attempt, so the callback
    /// is left alone.
    /// </summary>
    protected void OnRequestAdResult(AdsType type, bool result)
    {
        if (requestAdResultEvent != null)
        {
            requestAdResultEvent(type, result);
        }

    }

    /// <summary>
    /// A timeout ends the pending show attempt, so the stored callback gets false.
    /// </summary>
    protected void OnRequestAdTimeout(AdsType type)
    {
        if (requestAdTimeoutEvent != null)
        {
            requestAdTimeoutEvent(type);
        }

        SafeResultCallback(false);
    }

    /// <summary>
    /// result is the rewarded flag from PlayAdWithResult. It goes to the event, then to the
    /// callback and the end event.
    /// </summary>
    protected void OnPlayAdResult(AdsType type, bool result)
    {
          
        if (playAdResultEvent != null)
        {
            playAdResultEvent(type, result);
        }

        SafeResultCallback(result);
    }
    /// <summary>
    /// The field is copied and cleared before the call, so a callback that starts another show can
    /// store its own callback without it being wiped. playAdEndResultEvent fires on every call,
    /// even with no callback. An exception from either handler is logged as a warning rather than
    /// rethrown, and an exception from the callback means the end event is skipped.
    /// </summary>
    protected void SafeResultCallback(bool result)
    {
        try
        {
            if(_resultCallback != null)
            {
                Action<bool> callback = _resultCallback;
                _resultCallback = null;
                callback(result);
            }

            if(playAdEndResultEvent != null)
            {
                playAdEndResultEvent(result);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("AdCallback: error > " + e.Message);
        }
    }

}


/// <summary>
/// State machine for one ad slot. status goes Init, then Request, then Success or Failed, and
/// returns to Init after playback, while playStatus tracks the showing phase. Subclasses implement
/// DoRequestVideoAd and DoShowVideoAd and report back through RequestAdWithResult and
/// PlayAdWithResult.
/// </summary>
public class AdPlacement
{
    public AdsStatus status { get; protected set; }
    public AdsPlayStatus playStatus { get; protected set; }
    public AdsType type { get; protected set; }
    public string placementId { get; protected set; }

    /// <summary>
    /// True while a show has been asked for but no ad is loaded yet; a successful load then shows
    /// at once.
    /// </summary>
    private bool _waitingForPlay;
    /// <summary>
    /// Counts background retries since the last success. With _autoRetryCount 5 and _autoRetryDelay
    /// 3, a slot that keeps failing with no pending show is retried five times, 3 seconds apart,
    /// and then waits until something schedules it again.
    /// </summary>
    protected int _currentRetryCount;

    protected int _autoRetryCount = 5;
    protected float _autoRetryDelay = 3f;
    /// <summary>
    /// Seconds a pending show waits for a load before RequestTimeOut gives up on it.
    /// </summary>
    protected float _waitingDelay = 5f;

    public bool waitingForPlay
    {
        get
        {
            return _waitingForPlay;
        }
        // Has side effects only when the value changes. Entering the waiting state posts
        // NetworkLoading true and arms a one-shot timeout; leaving it removes that timer and posts
        // false. Setting the same value again does not re-arm the timeout.
        protected set
        {
            if (_waitingForPlay == value)
                return;
            _waitingForPlay = value;

            if (_waitingForPlay)
            {
                GameLib.NotificationCenter.NotificationCenter.Default.Post("NetworkLoading", null, true, false);
                TimerManager.Instance.Add(_waitingDelay, 1, RequestTimeOut);
            }
            else
            {
                TimerManager.Instance.Remove(RequestTimeOut);
                GameLib.NotificationCenter.NotificationCenter.Default.Post("NetworkLoading", null, false, false);
            }

        }
    }

    /// <summary>
    /// The owning network subscribes to these events, and OnDestroy clears them.
    /// </summary>
    public event OnRequestAdResult requestAdResultEvent;
    public event OnRequestAdTimeout requestAdTimeoutEvent;
    public event OnPlayAdResult playAdResultEvent;

    public bool HasVideoAd
    {
        get
        {
            // Only Success counts; Init, Request and Failed all mean no ad is ready.
            return status == AdsStatus.Success;
        }
    }

    public virtual void InitData(string placementId)
    {
        this.placementId = placementId;
        // Subclasses set type after this call.
        this.status = AdsStatus.Init;
    }
    public virtual void OnDestroy()
    {
        requestAdResultEvent = null;
        requestAdTimeoutEvent = null;
        playAdResultEvent = null;
        // Removes the delayed request from the FairyGUI timers and the timeout from TimerManager,
        // the two timers this class registers.
        FairyGUI.Timers.inst.Remove(RequestVideoAd);
        TimerManager.Instance.Remove(RequestTimeOut);
    }
    /// <summary>
    /// If a request is in flight and a show is already waiting, the call is ignored, so a
    /// background reschedule cannot clear the waiting flag. Otherwise waitingForPlay is set first,
    /// which may clear it. A new request starts only when none is in flight: any earlier delayed
    /// request is removed, and then the request runs now for a zero delay or once after the delay.
    /// Example: called with waitingPlay true while a request runs with no waiting, it only arms the
    /// waiting state and its timeout, and the running request's result decides what happens next.
    /// </summary>
    public void ScheduleRequestVideoAd(float delay = 0f, bool waitingPlay = false)
    {
        if (status == AdsStatus.Request && waitingForPlay)
            return;
        waitingForPlay = waitingPlay;
        if (status != AdsStatus.Request)
        {
            FairyGUI.Timers.inst.Remove(RequestVideoAd);
            if (delay.isZero())
            {
                RequestVideoAd();
            }
            else
                FairyGUI.Timers.inst.Add(delay, 1, RequestVideoAd);
        }
    }

    private void RequestVideoAd(object param = null)
    {
        // Checked again because a delayed timer can fire after another path has already started a
        // request.
        if (status == AdsStatus.Request)
            return;
        Debug.Log("Request Ads, waitingPlay:" + waitingForPlay + " this.type: " + type);
        // Set before DoRequestVideoAd because the test placements report synchronously. Setting it
        // afterwards would overwrite their Success with Request.
        status = AdsStatus.Request;
        DoRequestVideoAd();
    }

    /// <summary>
    /// An override must eventually call RequestAdWithResult. Until then status stays Request, and
    /// ScheduleRequestVideoAd starts no new request.
    /// </summary>
    protected virtual void DoRequestVideoAd()
    {
    }

    protected void RequestAdWithResult(bool success)
    {
        // Status is updated, and a waiting show may start, before listeners hear the result.
        if (success)
            RequestVideoAdSuccess();
        else
            RequestVideoAdFailed();

        if (requestAdResultEvent != null)
            requestAdResultEvent(type, success);
    }

    private void RequestVideoAdSuccess(object param = null)
    {
        // A success resets the background retry budget.
        this._currentRetryCount = 0;
        this.status = AdsStatus.Success;
        if (waitingForPlay)
        {
            // The flag is cleared before showing, which removes the timeout timer and hides
            // loading.
            waitingForPlay = false;
            if (HasVideoAd)
                ShowVideoAd();
        }
        Debug.Log("RequestVideoAdResultSuccess, type: " + type);
    }
    private void RequestVideoAdFailed(object param = null)
    {
        this.status = AdsStatus.Failed;
        if (waitingForPlay)
        {
            // A waiting show retries at once, with no limit. The flag is already true, so the
            // original timeout keeps running and still bounds the wait. The in-flight guard passes
            // because status is now Failed.
            ScheduleRequestVideoAd(0f, true);
        }
        else if (_autoRetryCount > _currentRetryCount)
        {
            _currentRetryCount += 1;
            ScheduleRequestVideoAd(_autoRetryDelay);
        }
        Debug.Log("RequestVideoAdResultFailed, type: " + type);
    }
    private void RequestTimeOut(object param = null)
    {
        Debug.Log("RequestTimeOut");
        // Acts only if the show is still waiting. The running request continues, and if it later
        // succeeds the ad loads without being shown.
        if (waitingForPlay)
        {
            Debug.Log("RequestTimeOut, waitingForPlay: " + waitingForPlay);
            waitingForPlay = false;
            if (requestAdTimeoutEvent != null)
            {
                requestAdTimeoutEvent(type);
            }
        }
    }

    /// <summary>
    /// Returns false with no new request while another ad of this slot is playing. If nothing is
    /// loaded, or the subclass cannot start playback, it requests again at once. Only rewarded
    /// video waits to play; for an interstitial a miss just preloads. playStatus becomes Show only
    /// after playback has started.
    /// </summary>
    public bool ShowVideoAd()
    {
        if (playStatus == AdsPlayStatus.Show)
        {
            Debug.Log("Old Ads is Playing");
            return false;
        }
            
        if (!HasVideoAd || !DoShowVideoAd())
        {
            ScheduleRequestVideoAd(0f, type == AdsType.RewardedVideo);
            return false;
        }

        playStatus = AdsPlayStatus.Show;
        return true;
    }


    /// <summary>
    /// Returns whether playback started. An override that returns false makes ShowVideoAd request a
    /// new ad.
    /// </summary>
    protected virtual bool DoShowVideoAd()
    {
        return true;
    }

    protected virtual void ClearVideoAd()
    {
    }
    protected void PlayAdWithResult(bool rewarded)
    {
        // Going back to Init makes HasVideoAd false, so the played ad is not shown again. Moving
        // playStatus off Show lets the next ShowVideoAd through.
        this.status = AdsStatus.Init;
        if (rewarded)
        {
            playStatus = AdsPlayStatus.Rewarded;
        }
        else
        {
            playStatus = AdsPlayStatus.Rejected;
        }
        // Ad audio is stopped and a sound effect is played before listeners are told.
        GameSoundManager.stopAds();
        GameSoundManager.playSFX(CommonDefine.TimeSavingSuccessSFX);
        if (playAdResultEvent != null)
        {
            playAdResultEvent(type, rewarded);
        }
    }
}


/// <summary>
/// Fake interstitial: it loads instantly and finishes "playing" three seconds after it is shown.
/// </summary>
public class AdTestInterstitial : AdPlacement
{
    public override void InitData(string placementId)
    {
        base.InitData(placementId);
        type = AdsType.InterstitialAd;
    }

    public override void OnDestroy()
    {
        FairyGUI.Timers.inst.Remove(PlayAdFinished);
        base.OnDestroy();
    }
    protected override void DoRequestVideoAd()
    {
        base.DoRequestVideoAd();
        // Reports success synchronously, inside RequestVideoAd, after status has already been set
        // to Request.
        RequestAdWithResult(true);
    }
    protected override bool DoShowVideoAd()
    {
        GameSoundManager.playAds();
        // Schedules the fake end 3 seconds later and shows the loading indicator while it runs.
        // Returning true lets ShowVideoAd mark the slot as showing.
        FairyGUI.Timers.inst.Add(3, 1, PlayAdFinished);
        GameLib.NotificationCenter.NotificationCenter.Default.Post("NetworkLoading", null, true, false);
        return base.DoShowVideoAd();
    }


    public void PlayAdFinished(object param = null)
    {
        Debug.Log("Test PlayAdFinished");
        // The result is reported only if the slot is still showing. The loading indicator is
        // hidden and the next ad is preloaded in every case.
        if (playStatus == AdsPlayStatus.Show)
        {
            PlayAdWithResult(true);
        }
        GameLib.NotificationCenter.NotificationCenter.Default.Post("NetworkLoading", null, false, false);
        ScheduleRequestVideoAd();
    }

}

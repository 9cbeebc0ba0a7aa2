/*
 * Singleton entry point for ads. It builds one network per configured key, re-raises every
 * network's events through its own events, and sends show requests to the current network. OnInit
 * picks the default key, creates and initializes each network, subscribes to it and preloads ads
 * on all of them. After that, only the current network is used for showing.
 */
using System;
using System.Collections.Generic;
using GameSDK;
using GameLib.NotificationCenter;

public class AdsManager : SingletonData<AdsManager>
{
    //当前广告平台
    private string _type;
    /// <summary>
    /// Keyed by network name; only keys that produced a network are stored.
    /// </summary>
    private Dictionary<string, AdNetwork> _adNetworks;

    protected virtual string defaultType
    {
        get
        {
            return AdvertisersName.Mopub;
        }
    }

    protected virtual string[] adsKeys
    {
        get
        {
            return new string[]
            { 
                AdvertisersName.Test,
                AdvertisersName.Mopub,
            };
        }
    }


    public AdNetwork currentNetwork
    {
        get
        {
            return GetCacheData(_type);
        }
    }

    /// <summary>
    /// Unlike the show methods, this has no null check, so it needs a current network that has a
    /// rewarded placement.
    /// </summary>
    public bool HasRewardedVideoAd
    {
        get
        {
            return currentNetwork.rewardedVideoAd.HasVideoAd;
        }
    }

    public event OnRequestAdResult requestAdResultEvent;
    public event OnRequestAdTimeout requestAdTimeoutEvent;
    public event OnPlayAdResult playAdResultEvent;
    public event OnPlayAdEndResult playAdEndResultEvent;

    
    /// <summary>
    /// Each forwarder checks for null because an event with no handlers is null.
    /// </summary>
    private void OnRequestAdResult(AdsType type, bool result)
    {
        if (requestAdResultEvent != null)
        {
            requestAdResultEvent(type, result);
        }
            
    }

    protected void OnRequestAdTimeout(AdsType type)
    {
        if (requestAdTimeoutEvent != null)
        {
            requestAdTimeoutEvent(type);
        }
    }

    private void OnPlayAdResult(AdsType type, bool result)
    {
        if (playAdResultEvent != null)
        {
            playAdResultEvent(type, result);
        }
    }

    private void OnPlayAdEndResult(bool result)
    {
        if (playAdEndResultEvent != null)
        {
            playAdEndResultEvent(result);
        }
    }



    /// <summary>
    /// Runs when the garbage collector finalizes the singleton, and tears down every network.
    /// </summary>
    ~AdsManager()
    {
        foreach (var pair in _adNetworks)
        {
            pair.Value.OnDestroy();
        }
    }

    /// <summary>
    /// Subclasses can override defaultType and adsKeys to use other networks. A key with no
    /// matching branch produces no network and is skipped. Every network is initialized before it
    /// is subscribed to, and all of them preload, not only the current one.
    /// </summary>
    protected override void OnInit()
    {
        _type = defaultType;
        _adNetworks = new Dictionary<string, AdNetwork>();

        foreach (var key in adsKeys)
        {
            AdNetwork network = null;
            if (key == AdvertisersName.Test)
            {
                network = new AdTestNetwork();
            }
            else if (key == AdvertisersName.Mopub)
            {
                network = new AdMopub();
            }
            else if (key == AdvertisersName.BUAd)
            {
                network = new AdBUD();
            }
            if(network != null)
            {
                network.InitData();
                network.requestAdResultEvent += OnRequestAdResult;
                network.requestAdTimeoutEvent += OnRequestAdTimeout;
                network.playAdResultEvent += OnPlayAdResult;
                network.playAdEndResultEvent += OnPlayAdEndResult;
                _adNetworks[key] = network;
            }
        }

        ScheduleRequestVideoAd();
    }

    public AdNetwork GetCacheData(string type)
    {
        return _adNetworks.objectValue(type);
    }

    private void ScheduleRequestVideoAd()
    {
        foreach (var pair in _adNetworks)
        {
            pair.Value.ScheduleRequestVideoAd();
        }
    }

    /// <summary>
    /// 播放插屏广告
    /// </summary>
    /// <returns></returns>
    public bool ShowInterstitialAd(Action<bool> resultCallback = null)
    {
        // AdsUtils.PlayAds becomes true whether or not a network exists or a show started.
        bool result = false;
        AdNetwork curNet = currentNetwork;
        if (curNet != null)
        {
            result = curNet.ShowVideoAd(AdsType.InterstitialAd, resultCallback);
        }
        AdsUtils.PlayAds = true;
        return result;
    }

    /// <summary>
    /// 播放激励广告
    /// </summary>
    /// <returns></returns>
    public bool ShowRewardedVideoAd(Action<bool> resultCallback = null)
    {
        // false only means nothing started now. For rewarded video the callback can still fire
        // later, from a waiting load or from its timeout.
        bool result = false;
        AdNetwork curNet = currentNetwork;
        if (curNet != null)
        {
            result = curNet.ShowVideoAd(AdsType.RewardedVideo, resultCallback);
        }
        AdsUtils.PlayAds = true;
        return result;

    }


    public static void TrackingAds(int eventId, string adScene)
    {
        // Without user data nothing is tracked. The format and currency strings are fixed whatever
        // eventId and adScene are.
        GameBaseUserData userData = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData;
        if (userData == null)
        {
            return;
        }
        ChannelManager.Instance.TrackingAdView(userData.userId, "rewarded_video", "USD", eventId, adScene);
    }

    #region life cycle

    public void onPause()
    {
    }
    public void onResume()
    {
    }

    #endregion

    public void onAppLovinEventReceived(string ev)
    {
    }

}

/// <summary>
/// Test network that registers one fake interstitial and one fake rewarded video. Each is created,
/// initialized with its own id string, stored under its ad type, and subscribed so its request,
/// timeout and play events reach the inherited forwarders, which in turn drive the one-shot result
/// callback. Teardown adds nothing beyond the base OnDestroy.
/// </summary>
public class AdTestNetwork : AdNetwork
{
    protected string _rewardedVideoUnitId;
    protected string _interstitialAdUnitId;


    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void InitData()
    {
        base.InitData();
        _rewardedVideoUnitId = "rewardedVideo";
        _interstitialAdUnitId = "interstitialAd";

        AdTestInterstitial interstitialAd = new AdTestInterstitial();
        interstitialAd.InitData(_interstitialAdUnitId);
        placements.Add(AdsType.InterstitialAd, interstitialAd);
        interstitialAd.requestAdResultEvent += OnRequestAdResult;
        interstitialAd.requestAdTimeoutEvent += OnRequestAdTimeout;
        interstitialAd.playAdResultEvent += OnPlayAdResult;


        AdTestRewardVideo rewardedVideoAd = new AdTestRewardVideo();
        rewardedVideoAd.InitData(_rewardedVideoUnitId);
        placements.Add(AdsType.RewardedVideo, rewardedVideoAd);
        rewardedVideoAd.requestAdResultEvent += OnRequestAdResult;
        rewardedVideoAd.requestAdTimeoutEvent += OnRequestAdTimeout;
        rewardedVideoAd.playAdResultEvent += OnPlayAdResult;
    }
}

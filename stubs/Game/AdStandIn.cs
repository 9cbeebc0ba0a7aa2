// Stand-in for the MoPub and BUAd ad SDK networks that AdsManager builds: no ad network here, so their ads never fill unless a test's own call fills them.
using System.Collections.Generic;

public class AdStandInNetwork : AdNetwork
{
    public override void InitData()
    {
        base.InitData();
        Add(new AdStandInPlacement(AdsType.InterstitialAd), "interstitialAd");
        Add(new AdStandInPlacement(AdsType.RewardedVideo), "rewardedVideo");
    }

    private void Add(AdStandInPlacement placement, string placementId)
    {
        placement.InitData(placementId);
        placements.Add(placement.type, placement);
        placement.requestAdResultEvent += OnRequestAdResult;
        placement.requestAdTimeoutEvent += OnRequestAdTimeout;
        placement.playAdResultEvent += OnPlayAdResult;
    }
}

public class AdMopub : AdStandInNetwork
{
}

public class AdBUD : AdStandInNetwork
{
}

/// <summary>
/// A request is left unanswered, so a waiting player meets the game's own timeout and its "ad not
/// available" path. Each FillForTest call loads one ad, and a show of it completes as a rewarded
/// view 3 seconds later.
/// </summary>
public class AdStandInPlacement : AdPlacement
{
    private static readonly List<AdStandInPlacement> _pending = new List<AdStandInPlacement>();
    // Fills a test asked for before any request of that type was waiting.
    private static readonly List<AdsType> _fillsForTest = new List<AdsType>();

    public AdStandInPlacement(AdsType type)
    {
        this.type = type;
    }

    // Test use only: answers one waiting request of that type with an ad, or the next one.
    public static void FillForTest(AdsType type = AdsType.RewardedVideo)
    {
        AdStandInPlacement placement = _pending.Find(p => p.type == type);
        if (placement == null)
        {
            _fillsForTest.Add(type);
            return;
        }
        _pending.Remove(placement);
        placement.RequestAdWithResult(true);
    }

    public override void OnDestroy()
    {
        _pending.Remove(this);
        FairyGUI.Timers.inst.Remove(PlayAdFinished);
        base.OnDestroy();
    }

    protected override void DoRequestVideoAd()
    {
        if (_fillsForTest.Remove(type))
            RequestAdWithResult(true);
        else
            _pending.Add(this);
    }

    protected override bool DoShowVideoAd()
    {
        FairyGUI.Timers.inst.Add(3, 1, PlayAdFinished);
        return base.DoShowVideoAd();
    }

    private void PlayAdFinished(object param = null)
    {
        if (playStatus == AdsPlayStatus.Show)
        {
            PlayAdWithResult(true);
        }
        ScheduleRequestVideoAd();
    }
}

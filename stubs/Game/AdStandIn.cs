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
/// available" path. After FillForTest(), pending and later requests load, and a show completes as a
/// rewarded view 3 seconds later.
/// </summary>
public class AdStandInPlacement : AdPlacement
{
    private static bool _fillForTest;
    private static readonly List<AdStandInPlacement> _pending = new List<AdStandInPlacement>();

    public AdStandInPlacement(AdsType type)
    {
        this.type = type;
    }

    // Test use only; a test turns filling off again with false.
    public static void FillForTest(bool fill = true)
    {
        _fillForTest = fill;
        if (!fill)
            return;
        var pending = new List<AdStandInPlacement>(_pending);
        _pending.Clear();
        foreach (var placement in pending)
        {
            placement.RequestAdWithResult(true);
        }
    }

    public override void OnDestroy()
    {
        _pending.Remove(this);
        FairyGUI.Timers.inst.Remove(PlayAdFinished);
        base.OnDestroy();
    }

    protected override void DoRequestVideoAd()
    {
        if (_fillForTest)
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

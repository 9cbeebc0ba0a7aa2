/// <summary>
/// Kinds of ad placement.
/// </summary>
public enum AdsType
{
    InterstitialAd,
    RewardedVideo,
}

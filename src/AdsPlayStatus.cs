/// <summary>
/// Result of an ad placement's current show. Values start at 1, so a placement that has not
/// shown yet is not Show.
/// </summary>
public enum AdsPlayStatus
{
    Show = 1,
    Rewarded,
    Rejected,
}

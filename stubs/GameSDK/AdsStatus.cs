// Stand-in for the ad SDK wrapper's load status (GameSDK.AdsStatus).
namespace GameSDK
{
    public enum AdsStatus
    {
        Init,
        Request,
        Success,
        Failed,
    }
}

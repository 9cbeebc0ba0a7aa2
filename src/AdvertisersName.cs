/// <summary>
/// String keys that AdsManager compares against when choosing which network to build.
/// </summary>
public class AdvertisersName
{
    public const string Mopub = "Mopub";
    public const string BUAd = "BUAd";
    //Test
    public const string Test = "Test";
}

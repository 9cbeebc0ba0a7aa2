/// <summary>
/// Global flag set whenever AdsManager is asked to show an ad.
/// </summary>
public class AdsUtils 
{
    public static bool PlayAds = false;
}

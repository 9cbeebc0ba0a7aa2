/// <summary>
/// Names of the sound effects the code plays.
/// </summary>
public static class CommonDefine
{
    public const string ShopBGMSFX = "ShopBGM";
    public const string TimeSavingSuccessSFX = "TimeSavingSuccess";
}

/// <summary>
/// Settings of this build: the development build, so the test panel, the guide-skip prompt and
/// the FPS overlay are on. The server addresses point at a closed local port; there is no server.
/// </summary>
public static class CommonConfig
{
    private const string NoServer = "http://127.0.0.1:9/";

    public static bool canShowFPS = true;
    public static bool supportTestTool = true;
    public static bool canSkipGuide = true;

    /// <summary>
    /// Timers for data handlers (the ad-wait timeout among them) are allowed.
    /// </summary>
    public static bool DataHandlerCanUseTimer = true;

    public static string ServerUrl;
    public static string GetIPInfoURL = NoServer + "ipinfo";
    public static string AvatarUrl = NoServer + "avatar/";

    public static string Device;
    public static string MobileRegionJson;
    public static int TimeZone;
    public static bool TapticEngine;

    public static bool IsProduction()
    {
        return false;
    }

    public static string GetChannel()
    {
        return "development";
    }

    public static void InitServerUrl()
    {
        ServerUrl = NoServer;
    }
}

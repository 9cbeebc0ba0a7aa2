// Stand-in for the Bugly crash-report SDK (no reporting: setup calls do nothing, log lines go to the console).
using UnityEngine;

public enum LogSeverity
{
    LogInfo
}

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
    }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
    }

    public static void InitWithAppId(string appId)
    {
        Debug.Log("BuglyAgent.InitWithAppId " + appId);
    }

    public static void EnableExceptionHandler()
    {
    }

    public static void PrintLog(LogSeverity level, string message)
    {
        Debug.Log("[Bugly] " + level + " " + message);
    }
}

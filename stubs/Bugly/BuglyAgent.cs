// Stand-in for the Bugly crash-report agent (BuglyAgent, LogSeverity): records init and calls as log lines; reports nothing.
using UnityEngine;

public enum LogSeverity
{
    Log
}

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
        Debug.Log("Bugly: debug mode " + enable);
    }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        Debug.Log("Bugly: channel " + channel + ", version " + version + ", user " + user);
    }

    public static void InitWithAppId(string appId)
    {
        Debug.Log("Bugly: init");
    }

    public static void EnableExceptionHandler()
    {
        Debug.Log("Bugly: exception handler on");
    }

    public static void PrintLog(LogSeverity level, string message)
    {
        Debug.Log("Bugly: " + message);
    }
}

using UnityEngine;

/// <summary>
/// The game's logger. Messages go to the engine log while useLog is on (TitleMain sets it to
/// Debug.isDebugBuild, so a release build logs nothing but errors).
/// </summary>
public class Debugger
{
    public static bool useLog = true;

    public static void Log(object message)
    {
        if (useLog)
        {
            Debug.Log(message);
        }
    }

    public static void LogWarning(object message)
    {
        if (useLog)
        {
            Debug.LogWarning(message);
        }
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}

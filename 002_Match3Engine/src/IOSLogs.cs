/*
 * Hooks LogToiOS into Unity's log-message event on Awake, reusing one cached static delegate.
 */
using UnityEngine;

public class IOSLogs : MonoSingleton<IOSLogs>
{
    private static Application.LogCallback ioslog;

    void Awake()
    {
        if (ioslog == null)
            ioslog = LogToiOS;

        Application.logMessageReceived += ioslog;
    }

    public static void LogToiOS(string logString, string stackTrace, LogType type)
    {
    }
}

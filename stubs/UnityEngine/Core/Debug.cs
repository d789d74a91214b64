// Stand-in for UnityEngine.Debug: messages go to the console and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always false here. Unity gives true in the Editor and in development builds.
            get { return false; }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void Log(object message, Object context)
        {
            // The context object is dropped in every overload that takes one. Unity uses it to
            // select that object from the Editor console.
            Write(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Application.Report(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        static void Write(LogType type, object message)
        {
            Application.Report(message == null ? "Null" : message.ToString(), "", type);
        }
    }
}

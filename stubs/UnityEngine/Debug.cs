// Stand-in for the Unity engine's Debug: writes log lines to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Fixed at true here; Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return true; }
        }

        static void Write(LogType type, string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text);
            Application.NotifyLog(text, "", type);
        }

        public static void Log(object message) { Write(LogType.Log, "", message); }
        /// <summary>
        /// The context is ignored here and in the other overloads that take one; Unity links the
        /// console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, "", message); }
        public static void LogWarning(object message) { Write(LogType.Warning, "Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, "Warning: ", message); }
        public static void LogError(object message) { Write(LogType.Error, "Error: ", message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, "Error: ", message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, "", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, "Exception: ", exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, "Exception: ", exception); }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed", "");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed: ", message);
            }
        }

        /// <summary>
        /// Does nothing here; Unity pauses the editor.
        /// </summary>
        public static void Break() { }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}

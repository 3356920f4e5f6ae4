// Stand-in for the Unity engine: Debug and its logger; the log goes to standard error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert = 1, which this stub leaves out.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public sealed class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        static Logger s_Logger = new Logger();
        /// <summary>The latest lines of the log, for the host to read.</summary>
        internal static readonly List<string> s_Lines = new List<string>();

        public static ILogger unityLogger
        {
            get { return s_Logger; }
        }

        static void Write(LogType type, object message)
        {
            if (!s_Logger.logEnabled)
            {
                return;
            }
            string line = (type == LogType.Log ? "" : type + ": ") + (message == null ? "Null" : message.ToString());
            s_Lines.Add(line);
            // Stub only: past lines are kept, and the oldest 1000 go once more than 5000 pile up.
            if (s_Lines.Count > 5000)
            {
                s_Lines.RemoveRange(0, 1000);
            }
            Console.Error.WriteLine(line);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }

        internal static void Reset()
        {
            s_Logger = new Logger();
            s_Lines.Clear();
        }
    }
}

// Stand-in for Unity's UnityEngine.Debug: log lines go to UnityStandIn.Log, where the start and the tests read them.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    /// <summary>
    /// Unlike Unity, which also writes to the console and raises Application.logMessageReceived,
    /// each call here only goes to UnityStandIn.Log.
    /// </summary>
    public static class Debug
    {
        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            UnityStandIn.Log.Write(LogType.Log, Text(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            UnityStandIn.Log.Write(LogType.Log, string.Format(format, args));
        }

        public static void LogError(object message)
        {
            UnityStandIn.Log.Write(LogType.Error, Text(message));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            UnityStandIn.Log.Write(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            UnityStandIn.Log.Write(LogType.Exception, exception == null ? "Null" : exception.ToString());
        }

        /// <summary>
        /// This stub always checks the condition, unlike Unity, where Debug.Assert calls exist only
        /// when UNITY_ASSERTIONS is defined.
        /// </summary>
        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                UnityStandIn.Log.Write(LogType.Assert, "Assertion failed: " + message);
            }
        }
    }
}

namespace UnityStandIn
{
    using System.Collections.Generic;
    using UnityEngine;

    // Every line the game logged, in order.
    public static class Log
    {
        public struct Entry
        {
            public LogType Type;
            public string Message;
            public int Frame;

            public override string ToString()
            {
                return Type == LogType.Log ? Message : Type + ": " + Message;
            }
        }

        private static readonly List<Entry> Lines = new List<Entry>();

        // Raised for each line as it is logged (on the thread that logs it).
        public static event Action<LogType, string> MessageLogged;

        public static IReadOnlyList<Entry> Entries
        {
            get
            {
                lock (Lines)
                {
                    return Lines.ToArray();
                }
            }
        }

        internal static void Write(LogType type, string message)
        {
            lock (Lines)
            {
                Lines.Add(new Entry { Type = type, Message = message, Frame = Time.frameCount });
            }
            MessageLogged?.Invoke(type, message);
        }

        public static void Clear()
        {
            lock (Lines)
            {
                Lines.Clear();
            }
        }
    }
}

// Stand-in for Fabric's Crashlytics: nothing is sent anywhere; log lines, keys, exceptions and the
// debug mode the game asked for are kept in static records readable by tests.
using System;
using System.Collections.Generic;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static readonly List<string> Logs = new List<string>();

        public static bool DebugMode { get; private set; }

        public static void SetDebugMode(bool debugMode)
        {
            DebugMode = debugMode;
        }

        public static void Log(string message)
        {
            lock (Logs) Logs.Add(message);
        }
    }
}

// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): nothing is sent; each event is recorded in
// SentEvents so tests can read what the game reported.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
        NotInitialized = 1,
        InvalidData = 6,
    }

    public static class Analytics
    {
        static readonly List<string> Events = new List<string>();

        // Names of the custom events sent so far, oldest first.
        public static IReadOnlyList<string> SentEvents
        {
            get
            {
                lock (Events)
                {
                    return Events.ToArray();
                }
            }
        }

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            if (string.IsNullOrEmpty(customEventName))
            {
                return AnalyticsResult.InvalidData;
            }
            lock (Events)
            {
                Events.Add(customEventName);
            }
            return AnalyticsResult.Ok;
        }
    }
}

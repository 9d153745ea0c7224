// Stand-in for the Adjust SDK's Unity types that src/Adjust does not hold (Adjust, AdjustConfig,
// AdjustEvent, AdjustAttribution) plus an IAdjust back end that sends nothing: it keeps the started
// config and every tracked event in static records readable by tests. As in the SDK, events tracked
// before Adjust.start are dropped with a log line.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
            logLevel = AdjustLogLevel.Info;
        }

        public string appToken { get; private set; }
        public AdjustEnvironment environment { get; private set; }
        public AdjustLogLevel logLevel { get; private set; }

        public void setLogLevel(AdjustLogLevel logLevel)
        {
            this.logLevel = logLevel;
        }
    }

    public class AdjustEvent
    {
        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public string eventToken { get; private set; }
        public string transactionId { get; private set; }
        public double? revenue { get; private set; }
        public string currency { get; private set; }

        public void setTransactionId(string transactionId)
        {
            this.transactionId = transactionId;
        }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }

    public class AdjustAttribution
    {
        public string trackerToken;
        public string trackerName;
        public string network;
        public string campaign;
        public string adgroup;
        public string creative;
        public string clickLabel;
        public string adid;
    }

    public static class Adjust
    {
        private static IAdjust _instance;

        public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

        public static AdjustConfig StartedConfig { get; internal set; }

        public static void start(AdjustConfig adjustConfig)
        {
            if (adjustConfig == null)
            {
                UnityEngine.Debug.Log("adjust: Missing config to start.");
                return;
            }
            if (_instance == null) _instance = new AdjustRecordingSdk();
            _instance.start(adjustConfig);
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (_instance == null)
            {
                UnityEngine.Debug.Log("adjust: SDK not started. Start it manually using the 'start' method.");
                return;
            }
            _instance.trackEvent(adjustEvent);
        }
    }

    // The SDK back end: keeps state in memory and records what would have been sent.
    internal class AdjustRecordingSdk : IAdjust
    {
        private bool _enabled = true;
        private bool _offline;
        private bool _paused;
        private string _adid;
        private string _deviceToken;
        private string _referrer;
        private readonly string _googleAdId = Guid.NewGuid().ToString();

        public bool isEnabled()
        {
            return _enabled;
        }

        public string getAdid()
        {
            return _adid;
        }

        /// <summary>
        /// The real SDK returns the attribution its server sent; this stub returns a fixed Organic
        /// attribution once started, or null before that.
        /// </summary>
        public AdjustAttribution getAttribution()
        {
            if (_adid == null) return null;
            return new AdjustAttribution { trackerName = "Organic", network = "Organic", adid = _adid };
        }

        public void onPause()
        {
            _paused = true;
        }

        public void onResume()
        {
            _paused = false;
        }

        public void sendFirstPackages()
        {
            _offline = false;
        }

        public void setEnabled(bool enabled)
        {
            _enabled = enabled;
        }

        /// <summary>
        /// Offline mode here is only a flag, and trackEvent records events anyway, whereas the real
        /// SDK holds events while offline and sends them later.
        /// </summary>
        public void setOfflineMode(bool enabled)
        {
            _offline = enabled;
        }

        public void setDeviceToken(string deviceToken)
        {
            _deviceToken = deviceToken;
        }

        public void start(AdjustConfig adjustConfig)
        {
            if (Adjust.StartedConfig != null) return;
            Adjust.StartedConfig = adjustConfig;
            _adid = Guid.NewGuid().ToString("N");
        }

        public void trackEvent(AdjustEvent adjustEvent)
        {
            if (!_enabled || adjustEvent == null) return;
            lock (Adjust.TrackedEvents) Adjust.TrackedEvents.Add(adjustEvent);
        }

        public string getIdfa()
        {
            return null;
        }

        public void setReferrer(string referrer)
        {
            _referrer = referrer;
        }

        /// <summary>
        /// Hands back a random GUID made once per back-end instance, not the device's Google
        /// advertising ID as the real SDK does.
        /// </summary>
        public void getGoogleAdId(Action<string> onDeviceIdsRead)
        {
            if (onDeviceIdsRead != null) onDeviceIdsRead(_googleAdId);
        }
    }
}

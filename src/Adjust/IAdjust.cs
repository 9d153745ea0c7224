/*
 * Declares the Adjust environment and log-level enums and the IAdjust contract for starting the
 * tracker, pausing and resuming it, tracking events and reading device identifiers.
 */
using System;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox = 0,
		Production,
	}

	public enum AdjustLogLevel
	{
		/// <summary>
		/// Numbering starts at 1, so default(AdjustLogLevel) matches no member.
		/// </summary>
		Verbose = 1,
		Debug,
		Info,
		Warn,
		Error,
		Assert,
		Suppress,
	}

    public interface IAdjust
    {
        bool isEnabled();
        string getAdid();
        AdjustAttribution getAttribution();
        void onPause();
        void onResume();
        void sendFirstPackages();
        void setEnabled(bool enabled);
        void setOfflineMode(bool enabled);
        void setDeviceToken(string deviceToken);
        void start(AdjustConfig adjustConfig);
        void trackEvent(AdjustEvent adjustEvent);
        string getIdfa();
        void setReferrer(string referrer);
        void getGoogleAdId (Action<string> onDeviceIdsRead);
	}
}

/*
 * Describes two ad-video analytics events and turns each into an Adjust event wrapper that carries
 * a fixed event token, a revenue value and a currency.
 * EventRecordSingletonModel.SendAdGenerationAdjustEvent calls NewEvent and passes the result to
 * SendAdjustEvent, which treats a null wrapper as nothing to send.
 */
using System;
using JetBrains.Annotations;

namespace Telrinia
{
    public enum AdGenerationAnalyticsEvent
    {
        VideoAdClick,
        VideoAdAddIncentive,
    }

    public class AdGenerationUnityAnalyticsEvent
    {
        // NOTE 不要なので削除しています
    }

    public class AdGenerationAdjustAnalyticsEvent : IAdjustAnalyticsEvent
    {
        public readonly AdGenerationAnalyticsEvent EventType;
        [NotNull] public readonly string EventId;
        public readonly int Revenue;
        [NotNull] public readonly string RevenueCurrency;

        AdGenerationAdjustAnalyticsEvent(
            AdGenerationAnalyticsEvent eventType,
            [NotNull] string eventId,
            int revenue,
            [NotNull] string revenueCurrency
        )
        {
            EventType = eventType;
            EventId = eventId;
            Revenue = revenue;
            RevenueCurrency = revenueCurrency;
        }

        [CanBeNull]
        public static AdGenerationAdjustAnalyticsEvent NewEvent(AdGenerationAnalyticsEvent eventType)
        {
            // Enum.IsDefined rejects values cast from integers outside the enum, so a bad value
            // gives null instead of an event.
            if (!Enum.IsDefined(typeof(AdGenerationAnalyticsEvent), eventType)) return null;

            // NOTE 以下のID，CurrencyをAdjustのダッシュボードで取得してきました
            switch (eventType)
            {
                case AdGenerationAnalyticsEvent.VideoAdClick:
                    // A revenue of -1 means no revenue is attached: SendAdjustEvent only calls
                    // setRevenue when revenue is 0 or more.
                    return NewEvent(eventType, "ADJUST_EVENT_TOKEN_VIDEO_AD_CLICK", -1, "JPY");
                case AdGenerationAnalyticsEvent.VideoAdAddIncentive:
                    return NewEvent(eventType, "ADJUST_EVENT_TOKEN_VIDEO_AD_ADD_INCENTIVE", -1, "JPY");
            }

            // Reached only by a defined member that has no case above, so a newly added member
            // sends nothing until it gets a case.
            return null;
        }

        [CanBeNull]
        public static AdGenerationAdjustAnalyticsEvent NewEvent(
            AdGenerationAnalyticsEvent eventType,
            [NotNull] string eventId,
            int revenue,
            [NotNull] string revenueCurrency
        )
        {
            // The constructor is private, so every instance goes through this overload.
            return new AdGenerationAdjustAnalyticsEvent(eventType, eventId, revenue, revenueCurrency);
        }

        public string GetEventId()
        {
            return EventId;
        }

        public int GetRevenue()
        {
            return Revenue;
        }

        public string GetRevenueCurrency()
        {
            return RevenueCurrency;
        }
    }
}

/*
 * Sends analytics events to Unity Analytics or the Adjust SDK from static entry points on a
 * persistent MonoBehaviour. Each entry point builds an event wrapper through its type's NewEvent
 * factory. A null wrapper, from an undefined or unmapped event, is skipped without error.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Analytics;

namespace Telrinia
{
    public class EventRecordSingletonModel : MonoBehaviour
    {
        private static EventRecordSingletonModel _instance;

        /// <summary>
        /// Uses the same lazy find-or-create pattern as DataStoreSingletonModel, keeping one
        /// instance across scene loads.
        /// </summary>
        public static EventRecordSingletonModel Instance()
        {
            if (_instance == null)
            {
                _instance = (EventRecordSingletonModel)FindObjectOfType(typeof(EventRecordSingletonModel));

                if (_instance == null)
                {
                    _instance = new GameObject(nameof(EventRecordSingletonModel))
                        .AddComponent<EventRecordSingletonModel>();
                    DontDestroyOnLoad(_instance);
                }
            }

            return _instance;
        }

        private void Awake()
        {
            DontDestroyOnLoad(this);
        }

        public static void SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent tutorialStepAnalyticsEvent)
        {
            SendUnityEvent(TutorialStepUnityAnalyticsEvent.NewEvent(tutorialStepAnalyticsEvent));
        }

        public static void SendAdGenerationAdjustEvent(AdGenerationAnalyticsEvent eventType)
        {
            SendAdjustEvent(AdGenerationAdjustAnalyticsEvent.NewEvent(eventType));
        }

        public static void SendPurchaseAdjustEvent(
            PurchaseAnalyticsEvent? purchaseAnalyticsEvent,
            [CanBeNull] string transactionId = default
        )
        {
            // A purchase that GetEventFrom could not map arrives here as null and sends nothing.
            if (purchaseAnalyticsEvent == null) return;

            SendAdjustEvent(PurchaseAdjustAnalyticsEvent.NewEvent((PurchaseAnalyticsEvent)purchaseAnalyticsEvent),
                transactionId);
        }

        public static void SendUnityEvent([CanBeNull] IUnityAnalyticsEvent unityAnalyticsEvent)
        {
            if (unityAnalyticsEvent == null) return;
            // Only the event name is sent, with no parameters.
            Analytics.CustomEvent(unityAnalyticsEvent.GetEventName());
        }

        public static void SendAdjustEvent([CanBeNull] IAdjustAnalyticsEvent adjustAnalyticsEvent,
            [CanBeNull] string transactionId = default)
        {
            if (adjustAnalyticsEvent == null) return;

            var revenue = adjustAnalyticsEvent.GetRevenue();

            var adjustEvent = new com.adjust.sdk.AdjustEvent(adjustAnalyticsEvent.GetEventId());

            // The transaction id is added only when it is non-empty. A purchase whose product had
            // no transaction id goes without one.
            if (!string.IsNullOrEmpty(transactionId)) adjustEvent.setTransactionId(transactionId);
            // Negative revenue means none is sent. Ad events use -1 and carry no revenue, while
            // Coin25Product sends 120 JPY.
            if (revenue >= 0) adjustEvent.setRevenue(revenue, adjustAnalyticsEvent.GetRevenueCurrency());

            com.adjust.sdk.Adjust.trackEvent(adjustEvent);
        }
    }
}

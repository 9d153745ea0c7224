/*
 * Maps a Unity IAP Product to one of four coin purchase events and a transaction id, then builds
 * an Adjust wrapper carrying a fixed token, a revenue amount and JPY. A caller passes GetEventFrom
 * and GetTransactionIdFrom results to EventRecordSingletonModel.SendPurchaseAdjustEvent, which
 * calls NewEvent here. An unknown product maps to null, so no event is sent.
 */
using System;
using JetBrains.Annotations;
using UnityEngine.Purchasing;

namespace Telrinia
{
    public enum PurchaseAnalyticsEvent
    {
        Coin25Product,
        Coin50Product,
        Coin250Product,
        Coin750Product,
    }

    public static class PurchaseAnalyticsEventUtils
    {
        [CanBeNull]
        public static string GetTransactionIdFrom([CanBeNull] Product product)
        {
            // A null product gives a null id, and SendAdjustEvent then leaves the transaction id
            // unset.
            if (product == null) return null;
            return product.transactionID;
        }

        /// <summary>
        /// The product is matched by comparing definition.id with each AppPurchaseProductType's
        /// ProductId in turn, and the first match wins.
        /// </summary>
        public static PurchaseAnalyticsEvent? GetEventFrom([CanBeNull] Product product)
        {
            if (product == null) return null;

            var definition = product.definition;
            // A missing definition or an empty id cannot match any product, so null is returned.
            if (definition == null || string.IsNullOrEmpty(definition.id)) return null;

            if (definition.id == AppPurchaseProductType.Coin25Product.ProductId)
                return PurchaseAnalyticsEvent.Coin25Product;
            if (definition.id == AppPurchaseProductType.Coin50Product.ProductId)
                return PurchaseAnalyticsEvent.Coin50Product;
            if (definition.id == AppPurchaseProductType.Coin250Product.ProductId)
                return PurchaseAnalyticsEvent.Coin250Product;
            if (definition.id == AppPurchaseProductType.Coin750Product.ProductId)
                return PurchaseAnalyticsEvent.Coin750Product;

            // Any other product id is not tracked.
            return null;
        }
    }

    public class PurchaseUnityAnalyticsEvent
    {
        // NOTE 不要なので削除しています
    }

    public class PurchaseAdjustAnalyticsEvent : IAdjustAnalyticsEvent
    {
        public readonly PurchaseAnalyticsEvent EventType;
        [NotNull] public readonly string EventId;
        public readonly int Revenue;
        [NotNull] public readonly string RevenueCurrency;

        PurchaseAdjustAnalyticsEvent(
            PurchaseAnalyticsEvent eventType,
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
        public static PurchaseAdjustAnalyticsEvent NewEvent(PurchaseAnalyticsEvent eventType)
        {
            // Enum.IsDefined rejects integers cast to the enum that are not members, giving null.
            if (!Enum.IsDefined(typeof(PurchaseAnalyticsEvent), eventType)) return null;

            // NOTE 以下のID，Currencyは，Adjustのダッシュボードで取得したもの
            switch (eventType)
            {
                case PurchaseAnalyticsEvent.Coin25Product:
                    // Every revenue here is non-negative, so SendAdjustEvent attaches it together
                    // with the JPY currency.
                    return NewEvent(eventType, "ADJUST_EVENT_TOKEN_COIN25", 120, "JPY");
                case PurchaseAnalyticsEvent.Coin50Product:
                    return NewEvent(eventType, "ADJUST_EVENT_TOKEN_COIN50", 240, "JPY");
                case PurchaseAnalyticsEvent.Coin250Product:
                    return NewEvent(eventType, "ADJUST_EVENT_TOKEN_COIN250", 1080, "JPY");
                case PurchaseAnalyticsEvent.Coin750Product:
                    return NewEvent(eventType, "ADJUST_EVENT_TOKEN_COIN750", 3000, "JPY");
            }

            // Reached only by a defined member with no case, so a new coin product needs a case
            // here as well as in GetEventFrom.
            return null;
        }

        [CanBeNull]
        public static PurchaseAdjustAnalyticsEvent NewEvent(
            PurchaseAnalyticsEvent eventType,
            [NotNull] string eventId,
            int revenue,
            [NotNull] string revenueCurrency
        )
        {
            // The constructor is private, so this overload is the only way to build an instance.
            return new PurchaseAdjustAnalyticsEvent(eventType, eventId, revenue, revenueCurrency);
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

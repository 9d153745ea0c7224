/*
 * Response of an item purchase. Check validates the raw JSON and builds ValidatedResult, a typed
 * copy, assigning it only when Check returns true. Check fails on a null result_type, result or
 * items list, or on a negative total_currency. Each raw item is then converted, with negative-id
 * items dropped, and the rest pass through IgnoreNull and DistinctForIEquatable, where Item
 * equality compares UserItemId alone. If no item survives, validation fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrinia
{
    [Serializable]
    public class PaymentItemPaymentCreateApiResponse : BasicApiResponse
    {
        public PaymentItemPaymentCreateApiResponseResult result;

        /// <summary>
        /// Remains null until Check succeeds, so read it only after Check has returned true.
        /// </summary>
        public ValidatedPaymentItemPaymentCreateApiResponseResult ValidatedResult;

        public override bool Check()
        {
            if (!base.Check())
            {
                return false;
            }

            if (result == null)
            {
                return false;
            }

            if (result.items == null)
            {
                return false;
            }

            if (result.total_currency < 0)
            {
                return false;
            }

            var validatedResult = new ValidatedPaymentItemPaymentCreateApiResponseResult
            {
                Items = result.items
                    .Select(item =>
                    {
                        // Only negative ids are rejected, so 0 is accepted: user_item_id -1 is
                        // dropped, while 0 is kept.
                        if (item.user_item_id < 0 ||
                            item.item_id < 0)
                        {
                            return null;
                        }

                        // Consumed is true only for exactly 1; values such as 0, 2 or -1 all give
                        // false.
                        return new ValidatedPaymentItemPaymentCreateApiResponseResult.Item
                        {
                            UserItemId = item.user_item_id,
                            ItemId = item.item_id,
                            Consumed = item.consumed == 1
                        };
                    })
                    .IgnoreNull()
                    .DistinctForIEquatable()
                    .ToList(),
                TotalCurrency = result.total_currency
            };

            // An empty list fails here whether the server sent no items or every item was dropped,
            // and ValidatedResult then stays unassigned.
            if (validatedResult.Items.Count == 0)
            {
                return false;
            }

            ValidatedResult = validatedResult;

            return true;
        }
    }

    [Serializable]
    public class PaymentItemPaymentCreateApiResponseResult
    {
        public List<Item> items;
        public int total_currency;

        [Serializable]
        public class Item
        {
            public int user_item_id;
            public int item_id;
            public int consumed;
        }
    }

    public class ValidatedPaymentItemPaymentCreateApiResponseResult
    {
        public List<Item> Items;
        public int TotalCurrency;

        /// <summary>
        /// Two items with the same UserItemId are equal even when ItemId or Consumed differ.
        /// </summary>
        public class Item : IEquatable<Item>
        {
            public int UserItemId;
            public int ItemId;
            public bool Consumed;

            public bool Equals(Item other)
            {
                if (other == null)
                {
                    return false;
                }

                return UserItemId == other.UserItemId;
            }
        }
    }
}

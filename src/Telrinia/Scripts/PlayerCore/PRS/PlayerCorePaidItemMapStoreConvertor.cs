/*
 * Converts a paid-item map to and from the raw form EasySave2 stores, which is an int-keyed
 * dictionary whose values wrap three text fields per item. ToRaw writes each item's id, consumed
 * flag and entity id under fixed keys. RawToPaidItemMap rebuilds the map by passing each entry
 * through RawToPaidItem. Reading is lenient: an entry whose value is null or whose fields do not
 * parse is dropped, so a damaged entry loses one item rather than failing the whole load.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
    public static class PlayerCorePaidItemMapStoreConvertor
    {
        /// <summary>
        /// ToRaw and RawToPaidItem must agree on these keys; changing one makes entries written
        /// earlier fail to parse, and they are then dropped.
        /// </summary>
        private const string PaidItemMapElementItemIdKey = "ITEM_ID";
        private const string PaidItemMapElementConsumedKey = "CONSUMED";
        private const string PaidItemMapElementItemEntityIdKey = "ITEM_ENTITY_ID";

        public static Dictionary<int, ES2Dictionary_StringString_Wrapper> ToRaw(PlayerCorePaidItemMap obj)
        {
            // Keys of obj.Map are carried over unchanged; Consumed is written with bool.ToString,
            // for example "True", which bool.TryParse reads back.
            var raw = obj.Map
                .Select(pair =>
                    new KeyValuePair<int, ES2Dictionary_StringString_Wrapper>(pair.Key,
                        new ES2Dictionary_StringString_Wrapper
                        {
                            Dictionary = new Dictionary<string, string>
                            {
                                {PaidItemMapElementItemIdKey, pair.Value.ItemId.ToString()},
                                {PaidItemMapElementConsumedKey, pair.Value.Consumed.ToString()},
                                {PaidItemMapElementItemEntityIdKey, pair.Value.ItemEntityId},
                            }
                        }))
                .ToDictionary(pair => pair.Key, pair => pair.Value);
            return raw;
        }

        [CanBeNull]
        public static PlayerCorePaidItem RawToPaidItem([NotNull] ES2Dictionary_StringString_Wrapper raw)
        {
            if (raw.Dictionary == null)
            {
                return null;
            }

            var itemId = StringUtils.ToIntOrNull(raw.Dictionary
                .GetObjectOrNull(PaidItemMapElementItemIdKey));
            var consumedText = raw.Dictionary
                .GetObjectOrNull(PaidItemMapElementConsumedKey);
            var itemEntityId = raw.Dictionary
                .GetObjectOrNull(PaidItemMapElementItemEntityIdKey);

            bool consumed;
            // All three fields must be valid: ITEM_ID "12", CONSUMED "True" and ITEM_ENTITY_ID
            // "a1" give item 12, while CONSUMED "yes" or an empty entity id gives null.
            if (itemId != null
                && bool.TryParse(consumedText, out consumed)
                && !string.IsNullOrEmpty(itemEntityId))
            {
                return PlayerCorePaidItem.NewInstance(itemId.Value, consumed, itemEntityId);
            }
            else
            {
                return null;
            }
        }

        [NotNull]
        public static PlayerCorePaidItemMap RawToPaidItemMap([NotNull] Dictionary<int, ES2Dictionary_StringString_Wrapper> raw)
        {
            var paidItemDict = raw
                .Select(pair =>
                {
                    // Null wrappers and unparseable entries become a null pair, which
                    // IgnoreNullValue strips before ToDictionary, so the result keeps the raw keys
                    // of the good entries only.
                    var paidItem = pair.Value != null ? RawToPaidItem(pair.Value) : null;
                    if (paidItem != null)
                    {
                        return new KeyValuePair<int, PlayerCorePaidItem>(pair.Key, paidItem);
                    }
                    else
                    {
                        return (KeyValuePair<int, PlayerCorePaidItem>?) null;
                    }
                })
                .IgnoreNullValue()
                .ToDictionary(pair => pair.Key, pair => pair.Value);
            return PlayerCorePaidItemMap.NewInstance(paidItemDict);
        }
    }
}

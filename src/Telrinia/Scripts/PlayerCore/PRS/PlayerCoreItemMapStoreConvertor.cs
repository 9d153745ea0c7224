/*
 * Converts the player's item map to and from a dictionary of string keys to
 * ES2Dictionary_StringString_Wrapper entries. Only each item's ItemId is saved, under ITEM_ID, and
 * reading rebuilds each item from that id while skipping entries whose id is missing or not an
 * integer.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
    public static class PlayerCoreItemMapStoreConvertor
    {
        private const string ItemMapElementItemIdKey = "ITEM_ID";

        /// <summary>
        /// The map keys are kept as they are, and each value becomes a one-field dictionary holding
        /// ItemId as decimal text, so no other item state is written.
        /// </summary>
        public static Dictionary<string, ES2Dictionary_StringString_Wrapper> ToRaw(PlayerCoreItemMap obj)
        {
            return obj.Map
                .Select(pair =>
                    new KeyValuePair<string, ES2Dictionary_StringString_Wrapper>(pair.Key,
                        new ES2Dictionary_StringString_Wrapper
                        {
                            Dictionary = new Dictionary<string, string> {{ItemMapElementItemIdKey, pair.Value.ItemId.ToString()}}
                        }))
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        [CanBeNull]
        public static PlayerCoreItem RawToItem([NotNull] ES2Dictionary_StringString_Wrapper raw)
        {
            // An absent ITEM_ID or text that is not an integer gives null, which makes RawToItem
            // return null.
            var itemId = StringUtils.ToIntOrNull(raw.Dictionary
                .GetObjectOrNull(ItemMapElementItemIdKey));

            if (itemId != null)
            {
                return PlayerCoreItem.NewInstance(itemId.Value);
            }
            else
            {
                return null;
            }
        }

        [NotNull]
        public static PlayerCoreItemMap RawToItemMap([NotNull] Dictionary<string, ES2Dictionary_StringString_Wrapper> raw)
        {
            // Each pair is mapped to a nullable KeyValuePair so that failed items can be removed
            // by IgnoreNullValue while the original keys are kept; for example, raw keys "a" and
            // "b" where "b" holds ITEM_ID "x" produce a map with only "a".
            var itemDict = raw
                .Select(pair =>
                {
                    var item = RawToItem(pair.Value);
                    if (item != null)
                    {
                        return new KeyValuePair<string, PlayerCoreItem>(pair.Key, item);
                    }
                    else
                    {
                        return (KeyValuePair<string, PlayerCoreItem>?) null;
                    }
                })
                .IgnoreNullValue()
                .ToDictionary(pair => pair.Key, pair => pair.Value);
            return PlayerCoreItemMap.NewInstance(itemDict);
        }
    }
}

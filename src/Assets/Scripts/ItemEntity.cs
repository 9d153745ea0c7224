/*
 * Holds one owned item: its type id, the effect duration and count copied from the item type, and
 * a UserItemId that marks it as paid when it is 0 or above. The creation paths store the looked-up
 * item type in a cache. CachedItemType looks the type up again whenever the cache is empty or its
 * Value no longer matches ItemTypeId.
 */
using System;

namespace Telrinia {
    /// <summary>
    /// ゲームプレイ中に所持しているアイテムが持つ状態を表現するエンティティクラス。
    /// </summary>
    public class ItemEntity {
        private ItemEntity() {
        }

        /// <summary>
        /// Gives the same result as NewInstance. UserItemId stays -1, so the item counts as unpaid.
        /// </summary>
        public ItemEntity(int itemTypeId) {
            Id = Guid.NewGuid().ToString();
            ItemTypeId = itemTypeId;
            var item = ItemType.GetItemType(ItemTypeId);
            EffectiveDuration = item.EffectiveDuration;
            EffectiveCount = item.EffectiveCount;
            _cachedItemType = item;
        }


        /// <summary>
        /// After ES2 loading the cache is null, so the first read of CachedItemType does the
        /// lookup.
        /// </summary>
        public static ItemEntity NewInstanceForEs2() {
            return new ItemEntity();
        }


        public static ItemEntity NewInstance(int itemTypeId) {
            var item = ItemType.GetItemType(itemTypeId);
            return new ItemEntity {
                Id = Guid.NewGuid().ToString(),
                ItemTypeId = itemTypeId,
                EffectiveDuration = item.EffectiveDuration,
                EffectiveCount = item.EffectiveCount,
                _cachedItemType = item
            };
        }

        /// <summary>
        /// Any userItemId of 0 or above makes IsPaiedItem return true. A negative value leaves the
        /// item unpaid.
        /// </summary>
        public static ItemEntity NewPaidInstance(int itemTypeId,int userItemId) {
            var item = ItemType.GetItemType(itemTypeId);
            var entity = new ItemEntity {
                Id = Guid.NewGuid().ToString(),
                ItemTypeId = itemTypeId,
                UserItemId = userItemId,
                EffectiveDuration = item.EffectiveDuration,
                EffectiveCount = item.EffectiveCount,
                _cachedItemType = item
            };
            return entity;
        }

        private ItemType _cachedItemType;

        public ItemType CachedItemType {
            get {
                // Comparing Value means a change to the public ItemTypeId field after creation is
                // picked up on the next read.
                if (_cachedItemType == null || _cachedItemType.Value != ItemTypeId) {
                    var item = ItemType.GetItemType(ItemTypeId);
                    if (item == null) {
                        // An unknown type id throws here rather than returning null.
                        throw new ArgumentNullException();
                    }

                    _cachedItemType = item;
                }

                return _cachedItemType;
            }
        }


        public string Id { get; set; }

        public int ItemTypeId;
        public float EffectiveDuration { get; set; }
        public int EffectiveCount { get; set; }


        /// <summary>
        /// -1 is the unpaid marker that IsPaiedItem tests against.
        /// </summary>
        public int UserItemId = -1;
    

        public bool IsPaiedItem() {
            return UserItemId >= 0;
        }
    }
}

/*
 * Wraps an item record and wears down its remaining duration and use count, clamping each so it
 * never goes below zero.
 */
namespace Telrinia
{
    public class ItemEntityModel
    {
        readonly ItemEntity _itemEntity;

        public ItemEntityModel(ItemEntity itemEntity)
        {
            _itemEntity = itemEntity;
        }

        public string GetId()
        {
            return _itemEntity.Id;
        }

        public ItemType GetItemType()
        {
            return _itemEntity.CachedItemType;
        }

        /// <summary>
        /// For example, 5 seconds left minus 8 gives 0, not -3.
        /// </summary>
        public void ConsumeEffectiveDuration(float seconds)
        {
            _itemEntity.EffectiveDuration -= seconds;
            if (_itemEntity.EffectiveDuration < 0)
            {
                _itemEntity.EffectiveDuration = 0;
            }
        }

        public void ConsumeEffectiveCount()
        {
            _itemEntity.EffectiveCount--;
            if (_itemEntity.EffectiveCount < 0)
            {
                _itemEntity.EffectiveCount = 0;
            }
        }
    }
}

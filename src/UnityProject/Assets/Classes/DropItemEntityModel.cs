/*
 * Read-only view of one dropped item: returns its id, item type value and resolved ItemType, map
 * position index and money amount, without changing the entity.
 */
using UnityEngine;

namespace Telrinia
{
	public class DropItemEntityModel
	{
		// Entity
		private readonly DropItemEntity _dropItemEntity = null;

        /// <summary>
        /// Private, so an instance can only be made from an entity.
        /// </summary>
        private DropItemEntityModel()
		{
		}

        public DropItemEntityModel(DropItemEntity dropItemEntity)
		{
			_dropItemEntity = dropItemEntity;
		}

		public string GetId()
		{
			return _dropItemEntity.Id;
		}

		public ItemType GetItemType()
		{
            return ItemType.GetItemType(_dropItemEntity.ItemTypeValue);
		}
        public int GetItemTypeValue()
        {
            return _dropItemEntity.ItemTypeValue;
        }

		public int GetMapPositionIndex()
		{
			return _dropItemEntity.MapPositionIndex;
		}

		public int GetMoney() {
			return _dropItemEntity.GetMoney;
		}

	}
}

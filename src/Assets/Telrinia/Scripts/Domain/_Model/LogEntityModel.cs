/*
 * Keeps the play log loaded from LogEntityStore. It holds totals of enemies that appeared, were
 * killed or escaped, plus per-character kill entries and per-item drop entries kept in lists
 * searched by id. Lookups return null when no entry exists, while the increment methods create an
 * entry on first use through the FindOrCreate helpers. After ReSetUpEntity swaps in another log
 * record, all later calls act on that record.
 */
using JetBrains.Annotations;

namespace Telrinia
{
	public class LogEntityModel
	{
		public static readonly LogEntityModel Instance = new LogEntityModel();

		LogEntity _logEntity;
		bool _blockEntityRxUpdate;

		public LogEntityModel()
		{
			_logEntity = LogEntityStore.LoadEntity();
		}

		public void ReSetUpEntity(LogEntity logEntity)
		{
			_blockEntityRxUpdate = true;
			_logEntity = logEntity;
			_blockEntityRxUpdate = false;
		}

		public LogEntity GetEntity()
		{
			return _logEntity;
		}
		
		public System.DateTime BeginDateTime {
			get => _logEntity.BeginDateTime;
			set => _logEntity.BeginDateTime = value;
		}

		public System.DateTime EndDateTime {
			get => _logEntity.EndDateTime;
			set => _logEntity.EndDateTime = value;
		}

		public void AddPopCount()
		{
			_logEntity.PopCount++;
		}

		public void AddKilledCount()
		{
			_logEntity.KilledCount++;
		}

		public void AddEscapedCount()
		{
			_logEntity.EscapedCount++;
		}

		/// <summary>
		/// Clears the counts and both entry lists but leaves BeginDateTime and EndDateTime as they
		/// are.
		/// </summary>
		public void Reset()
		{
			_logEntity.PopCount = 0;
			_logEntity.KilledCount = 0;
			_logEntity.EscapedCount = 0;
			_logEntity.CharacterLog.Clear();
			_logEntity.DropItemLog.Clear();
		}

		#region キャラクター図鑑

		/// <summary>
		/// Read-only: an unknown id yields 0 and adds no entry.
		/// </summary>
		public int GetCharacterKilledCount(string characterEntityId)
		{
			var log = _logEntity.CharacterLog.Find(entity => entity.CharacterId == characterEntityId);
			return log != null ? log.KilledCount : 0;
		}

		public void IncrementCharacterKilledCount(string characterEntityId)
		{
			var log = FindOrCreateCharacterLog(characterEntityId);
			log.KilledCount++;
		}

		[CanBeNull]
		public CharacterLogEntity FindCharacterLog(string characterEntityId)
		{
			return _logEntity.CharacterLog.Find(entity => entity.CharacterId == characterEntityId);
		}

		/// <summary>
		/// Appends a new entry the first time an id is seen, so an id gets one entry as long as
		/// entries are added only through this method.
		/// </summary>
		public CharacterLogEntity FindOrCreateCharacterLog(string characterEntityId)
		{
			var log = FindCharacterLog(characterEntityId);
			if (log != null) return log;

			var newInstance = CharacterLogEntity.NewInstance(characterEntityId);
			_logEntity.CharacterLog.Add(newInstance);
			return newInstance;
		}

		#endregion

		#region ドロップアイテム図鑑

		/// <summary>
		/// ドロップアイテムの記録をドロップごとに足していく
		/// </summary>
		/// <param name="itemTypeId"></param>
		public void IncrementItemDropCount(int itemTypeId)
		{
			// The first call for an item type creates its entry, and each call then counts one
			// drop on it.
			var log = FindOrCreateDropItemLog(itemTypeId);
			log.DropCount++;
		}

		[CanBeNull]
		public DropItemLogEntity FindDropItemLog(int itemTypeId)
		{
			return _logEntity.DropItemLog.Find(entity => entity.ItemTypeId == itemTypeId);
		}

		[NotNull]
		public DropItemLogEntity FindOrCreateDropItemLog(int itemTypeId)
		{
			var log = FindDropItemLog(itemTypeId);
			if (log != null) return log;

			var newInstance = DropItemLogEntity.NewInstance(itemTypeId);
			_logEntity.DropItemLog.Add(newInstance);
			return newInstance;
		}

		#endregion
	}
}

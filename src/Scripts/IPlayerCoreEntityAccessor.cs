/*
 * Splits access to the player's core entity into a read interface and a write interface that
 * extends it, so any writer can also read. Readers query currencies, opened maps, resolved quests,
 * characters and items. Writers set or add the same data and can hand out the read-only view or
 * the raw entity.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
namespace Telrinia
{
public interface IPlayerCoreEntityAccessorReadable
{
	int GetGodMoney();
	int GetGachaPoint();
	HashSet<MapMasterType> GetOpenedMapSetCopied();
	HashSet<int> GetResolvedQuestSetCopied();
	IDictionary<int, string> GetPhotoQuestIdToPhotographedFileNameMapCopied();
	PlayerCoreCharacter GetFirstCharacter();
	List<string> GetCharacterEntityIdsCopied();
	List<PlayerCoreCharacter> GetCharactersShallowCopied();
	Dictionary<int, PlayerCorePaidItem> GetPaidItemMapShallowCopied();
	Dictionary<string, PlayerCoreItem> GetItemMapShallowCopied();
	/// <summary>
	/// The NotNull annotations are JetBrains analyzer hints; the interface itself performs no null
	/// check.
	/// </summary>
	bool HasPaidItemOfItemEntity([NotNull] ItemEntity itemEntity);
	bool HasItemOfItemEntity([NotNull] ItemEntity itemEntity);
	bool HasCharacterOfCharacterEntityId([NotNull] string characterEntityId);
}
public interface IPlayerCoreEntityAccessorWritable : IPlayerCoreEntityAccessorReadable
{
	/// <summary>
	/// Every writer method takes saveRequest, which defaults to true when the caller leaves it out.
	/// </summary>
	void SetGodMoney(int godMoney, bool saveRequest = true);
	void SetGachaPoint(int gachaPoint, bool saveRequest = true);
	void AddOpenedMap(MapMasterType type, bool saveRequest = true);
	/// <summary>
	/// fileName is marked CanBeNull, so implementers must accept a null file name here.
	/// </summary>
	void AddResolvedQuestId(int photoQuestId, [CanBeNull] string fileName, bool saveRequest = true);
	void SetCharacterLevel(string characterEntityId, int level, bool saveRequest = true);
	void SetCharacters(List<PlayerCoreCharacter> characters, bool saveRequest = true);
	void SetPaidItemMap(Dictionary<int, PlayerCorePaidItem> itemMap, bool saveRequest = true);
	void AddCharacterWithEntity([NotNull] CharacterEntity characterEntity, bool saveRequest = true);
	void AddPaidItemWithItemEntity([NotNull] ItemEntity itemEntity, bool saveRequest = true);
	void AddItemWithItemEntity([NotNull] ItemEntity itemEntity, bool saveRequest = true);
	void ConsumePaidItemWithItemEntity([NotNull] ItemEntity itemEntity, bool saveRequest = true);
	void RemoveItemWithItemEntityId([NotNull] string itemEntityId, bool saveRequest = true);
	[NotNull]
	IPlayerCoreEntityAccessorReadable AsReader();
	[NotNull]
	PlayerCoreEntity GetRawEntity();
}
}

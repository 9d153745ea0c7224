/*
 * Wraps one PlayerCoreEntity and gives read and write access to its currency, opened maps,
 * resolved quests, photo file names, characters and items. Readers return new collections built
 * from the entity's own, so callers can change them without touching the entity. Writers change
 * the entity in place and then, unless saveRequest is false, pass DataStoreSingletonModel a
 * PlayerCoreEntityStoreContentKindOptions value naming the part that changed. Several Add methods
 * first run the matching Has check, so a repeat returns with no change and no save request.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
    /// <summary>
    /// One class backs both interfaces; NewReader, NewWriter and AsReader only narrow the static
    /// type the caller sees, and each accessor works on the live entity it was given.
    /// </summary>
    public class PlayerCoreEntityAccessor : IPlayerCoreEntityAccessorWritable, IPlayerCoreEntityAccessorReadable
    {
        [NotNull]
        private readonly PlayerCoreEntity _entity;

        private IPlayerCoreEntityAccessorWritable _playerCoreEntityAccessorWritableImplementation;

        private PlayerCoreEntityAccessor([NotNull] PlayerCoreEntity entity)
        {
            this._entity = entity;
        }

        public static IPlayerCoreEntityAccessorReadable NewReader([NotNull] PlayerCoreEntity entity)
        {
            return new PlayerCoreEntityAccessor(entity);
        }

        public static IPlayerCoreEntityAccessorWritable NewWriter([NotNull] PlayerCoreEntity entity)
        {
            return new PlayerCoreEntityAccessor(entity);
        }

        public int GetGodMoney()
        {
            return this._entity.GodMoney;
        }

        public int GetGachaPoint()
        {
            return this._entity.GachaPoint;
        }

        /// <summary>
        /// Builds a new set from the entity's set, so adding to or removing from the result leaves
        /// the entity unchanged; the quest set and photo map getters below do the same.
        /// </summary>
        public HashSet<MapMasterType> GetOpenedMapSetCopied()
        {
            return new HashSet<MapMasterType>(this._entity.OpenedMapSet);
        }

        public HashSet<int> GetResolvedQuestSetCopied()
        {
            return new HashSet<int>(this._entity.ResolvedQuestSet);
        }

        public IDictionary<int, string> GetPhotoQuestIdToPhotographedFileNameMapCopied()
        {
            return new Dictionary<int, string>(this._entity.PhotoQuestIdToPhotographedFileNameMap);
        }

        /// <summary>
        /// Enumerable.First throws InvalidOperationException on an empty character list, so callers
        /// need at least one character.
        /// </summary>
        public PlayerCoreCharacter GetFirstCharacter()
        {
            return this._entity.CharacterList.List.First();
        }

        /// <summary>
        /// Drops null and empty ids, so the result can be shorter than the character list: ids A,
        /// null and B give A and B.
        /// </summary>
        public List<string> GetCharacterEntityIdsCopied()
        {
            return this._entity.CharacterList.List.Select(x => x.CharacterEntityId)
                .Where(x => !string.IsNullOrEmpty(x)).ToList();
        }

        /// <summary>
        /// The list is new, so adding or removing leaves the entity's list as it was, but the code
        /// does not clone the characters; the two map getters below treat their values the same
        /// way.
        /// </summary>
        public List<PlayerCoreCharacter> GetCharactersShallowCopied()
        {
            return new List<PlayerCoreCharacter>(this._entity.CharacterList.List);
        }

        public Dictionary<int, PlayerCorePaidItem> GetPaidItemMapShallowCopied()
        {
            return new Dictionary<int, PlayerCorePaidItem>(this._entity.PaidItemMap.Map);
        }

        public Dictionary<string, PlayerCoreItem> GetItemMapShallowCopied()
        {
            return new Dictionary<string, PlayerCoreItem>(this._entity.ItemMap.Map);
        }

        /// <summary>
        /// A paid item counts as held if its UserItemId is already a key, or if any stored paid
        /// item carries the entity's Id as its ItemEntityId. The same item entity under a different
        /// user item id is therefore still found.
        /// </summary>
        public bool HasPaidItemOfItemEntity(ItemEntity itemEntity)
        {
            return this._entity.PaidItemMap.Map.ContainsKey(itemEntity.UserItemId) ||
                   this._entity.PaidItemMap.Map.Any(pair => pair.Value.ItemEntityId == itemEntity.Id);
        }

        /// <summary>
        /// Unlike the paid check, this looks only at the key, which for the item map is the item
        /// entity's Id.
        /// </summary>
        public bool HasItemOfItemEntity(ItemEntity itemEntity)
        {
            return this._entity.ItemMap.Map.ContainsKey(itemEntity.Id);
        }

        public bool HasCharacterOfCharacterEntityId(string characterEntityId)
        {
            return this._entity.CharacterList.List.Any(x => x.CharacterEntityId == characterEntityId);
        }

        /// <summary>
        /// Each setter and adder changes the entity first and asks for a save only afterwards; with
        /// saveRequest false the change stays in memory and no save is asked for.
        /// </summary>
        public void SetGodMoney(int godMoney, bool saveRequest = true)
        {
            this._entity.GodMoney = godMoney;
            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(PlayerCoreEntityStoreContentKindOptions.GodMoney);
            }
        }

        public void SetGachaPoint(int gachaPoint, bool saveRequest = true)
        {
            this._entity.GachaPoint = gachaPoint;
            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(
                    PlayerCoreEntityStoreContentKindOptions.GachaPoint);
            }
        }

        public void AddOpenedMap(MapMasterType type, bool saveRequest = true)
        {
            this._entity.OpenedMapSet.Add(type);
            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(
                    PlayerCoreEntityStoreContentKindOptions.OpenedMapList);
            }
        }

        /// <summary>
        /// The quest id always goes into the resolved set, but a file name is stored only when
        /// non-empty. The two kinds are joined with a bitwise or, so one request covers both the
        /// set and the photo map.
        /// </summary>
        public void AddResolvedQuestId(int photoQuestId, [CanBeNull] string fileName, bool saveRequest = true)
        {
            this._entity.ResolvedQuestSet.Add(photoQuestId);
            if (!string.IsNullOrEmpty(fileName))
            {
                this._entity.PhotoQuestIdToPhotographedFileNameMap.Add(photoQuestId, fileName);
            }

            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(
                    PlayerCoreEntityStoreContentKindOptions.ResolvedQuestList |
                    PlayerCoreEntityStoreContentKindOptions.PhotoQuestIdToPhotographedFileNameMap);
            }
        }

        /// <summary>
        /// A null or empty id returns at once with no save request; otherwise the level is set on
        /// the characters whose id matches, and the save request goes out even when none matched.
        /// </summary>
        public void SetCharacterLevel([CanBeNull] string characterEntityId, int level, bool saveRequest = true)
        {
            if (string.IsNullOrEmpty(characterEntityId))
            {
                return;
            }

            this._entity.CharacterList.List.Where(x => x.CharacterEntityId == characterEntityId).ForEach((index, x) =>
            {
                x.Level = level;
            });
            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(
                    PlayerCoreEntityStoreContentKindOptions.CharacterList);
            }
        }

        public void SetCharacters(List<PlayerCoreCharacter> characters, bool saveRequest = true)
        {
            this._entity.CharacterList.List = characters;
            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(
                    PlayerCoreEntityStoreContentKindOptions.CharacterList);
            }
        }

        public void SetPaidItemMap(Dictionary<int, PlayerCorePaidItem> itemMap, bool saveRequest = true)
        {
            this._entity.PaidItemMap.Map = itemMap;
            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(
                    PlayerCoreEntityStoreContentKindOptions.PaidItemMap);
            }
        }

        /// <summary>
        /// Four guards each return silently with no save request: an empty id, a type
        /// CharacterMasterTypeMethods does not accept, a negative level, or an id already in the
        /// list.
        /// </summary>
        public void AddCharacterWithEntity(CharacterEntity characterEntity, bool saveRequest = true)
        {
            if (string.IsNullOrEmpty(characterEntity.Id))
            {
                return;
            }

            if (!CharacterMasterTypeMethods.IsDefinedType(characterEntity.CharactertTypeValue))
            {
                return;
            }

            if (characterEntity.Level < 0)
            {
                return;
            }

            if (HasCharacterOfCharacterEntityId(characterEntity.Id))
            {
                return;
            }

            this._entity.CharacterList.List.Add(PlayerCoreCharacter.NewInstance(characterEntity.Id,
                characterEntity.CharactertTypeValue, characterEntity.Level));
            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(
                    PlayerCoreEntityStoreContentKindOptions.CharacterList);
            }
        }

        /// <summary>
        /// The new paid item is keyed by UserItemId and keeps the entity's Id, so the value-side
        /// match in HasPaidItemOfItemEntity finds it later.
        /// </summary>
        public void AddPaidItemWithItemEntity(ItemEntity itemEntity, bool saveRequest = true)
        {
            if (HasPaidItemOfItemEntity(itemEntity))
            {
                return;
            }

            this._entity.PaidItemMap.Map.Add(itemEntity.UserItemId,
                PlayerCorePaidItem.NewInstance(itemEntity.ItemTypeId, false, itemEntity.Id));
            if (saveRequest)
            {
                DataStoreSingletonModel
                    .SaveRequestOfPlayerCoreEntity(PlayerCoreEntityStoreContentKindOptions.PaidItemMap);
            }
        }

        public void AddItemWithItemEntity(ItemEntity itemEntity, bool saveRequest = true)
        {
            if (HasItemOfItemEntity(itemEntity))
            {
                return;
            }

            this._entity.ItemMap.Map.Add(itemEntity.Id,
                PlayerCoreItem.NewInstance(itemEntity.ItemTypeId));
            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(PlayerCoreEntityStoreContentKindOptions.ItemMap);
            }
        }

        /// <summary>
        /// Marks the paid item under the entity's UserItemId as consumed but keeps it in the map;
        /// with no such key nothing changes, yet the save request is still sent.
        /// </summary>
        public void ConsumePaidItemWithItemEntity(ItemEntity itemEntity, bool saveRequest = true)
        {
            this._entity.PaidItemMap.Map.Where(pair => pair.Key == itemEntity.UserItemId)
                .ForEach((i, pair) => { pair.Value.Consumed = true; });
            if (saveRequest)
            {
                DataStoreSingletonModel
                    .SaveRequestOfPlayerCoreEntity(PlayerCoreEntityStoreContentKindOptions.PaidItemMap);
            }
        }

        /// <summary>
        /// Removing an absent id changes nothing, but the save request still goes out.
        /// </summary>
        public void RemoveItemWithItemEntityId(string itemEntityId, bool saveRequest = true)
        {
            this._entity.ItemMap.Map.Remove(itemEntityId);
            if (saveRequest)
            {
                DataStoreSingletonModel.SaveRequestOfPlayerCoreEntity(PlayerCoreEntityStoreContentKindOptions.ItemMap);
            }
        }

        public IPlayerCoreEntityAccessorReadable AsReader()
        {
            return NewReader(this._entity);
        }

        /// <summary>
        /// Hands out the live entity itself, so changes made through it bypass the save requests
        /// the setters send.
        /// </summary>
        public PlayerCoreEntity GetRawEntity()
        {
            return this._entity;
        }
    }
}

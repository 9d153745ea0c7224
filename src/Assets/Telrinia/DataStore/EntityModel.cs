/*
 * Keeps one shared, lazily filled cache of game data entities loaded from their stores. Each
 * getter first checks TutorialModel.NeedsTutorialEntity and, when it is true, returns the tutorial
 * repository's entity without touching the cache. Some getters depend on others. Map and character
 * loading read the player core entity, and the player and character loads receive the ids of the
 * reconciled item list, so that list is built first. Static save methods hand the cached fields to
 * their stores, and the item add and remove methods keep the cached list and the player core
 * record in step before requesting a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Object = System.Object;

namespace Telrinia
{
    public class EntityRepository
    {
        [CanBeNull]
        private PlayerCoreEntity PlayerCoreEntity;
        [CanBeNull]
        private MapEntity MapEntity;
        [CanBeNull]
        private PlayerEntity PlayerEntity;
        [CanBeNull]
        private RoomEntity RoomEntity;
        [CanBeNull]
        private MapBossMeterEntity MapBossMeterEntity;
        [CanBeNull]
        private MapEnemyMeterEntity MapEnemyMeterEntity;
        [CanBeNull]
        private LogEntity LogEntity;
        [CanBeNull]
        private List<CharacterEntity> CharacterEntityList;
        [CanBeNull]
        private List<ItemEntity> ItemEntityList;

        /// <summary>
        /// Shared instance used by every static member; instances made with the public constructor
        /// keep their own separate caches.
        /// </summary>
        public static readonly EntityRepository Instance = new EntityRepository();

        public EntityRepository()
        {
            
        }
        /// <summary>
        /// Clears every cached entity without saving, so the next getter call reloads from its
        /// store and this repository no longer holds earlier unsaved changes.
        /// </summary>
        public void ResetEntities()
        {
            PlayerCoreEntity = null;
            MapEntity = null;
            PlayerEntity = null;
            RoomEntity = null;
            MapBossMeterEntity = null;
            MapEnemyMeterEntity = null;
            LogEntity = null;
            CharacterEntityList = null;
            ItemEntityList = null;
        }

        /// <summary>
        /// Saves the writer's raw entity with all content kinds, going around the cached
        /// PlayerCoreEntity, which this call leaves unchanged.
        /// </summary>
        public static void ForceSavePlayerCoreEntityWithWriter(IPlayerCoreEntityAccessorWritable entityWriter)
        {
            PlayerCoreEntityStore.SavePlayerCoreEntity(entityWriter.GetRawEntity(),PlayerCoreEntityStoreContentKindOptions.All);
        }
        /// <summary>
        /// Saves whatever player core entity is currently cached, limited to the given content
        /// kinds; nothing is loaded here.
        /// </summary>
        public static void SavePlayerCoreEntity(PlayerCoreEntityStoreContentKindOptions contentKindOptions)
        {
            PlayerCoreEntityStore.SavePlayerCoreEntity(Instance.PlayerCoreEntity,contentKindOptions);
        }
        public static void SaveCharacterEntityList()
        {
            CharacterEntityStore.SaveEntityList(Instance.CharacterEntityList);
        }
        public static void SaveMapEntity()
        {
            MapEntityStore.SaveEntity(Instance.MapEntity);
        }
        public static void SavePlayerEntity()
        {
            PlayerEntityStore.SaveEntity(Instance.PlayerEntity);
        }
        public static void SaveMapBossMeterEntity()
        {
            MapBossMeterEntityStore.SaveEntity(Instance.MapBossMeterEntity);
        }
        /// <summary>
        /// Replaces the cached boss meter, so the next GetMapBossMeterEntity returns it whatever
        /// map type is passed; it is persisted only by SaveMapBossMeterEntity.
        /// </summary>
        public static void ResetUpMapBossMeterEntity(MapBossMeterEntity entity)
        {
            Instance.MapBossMeterEntity = entity;
        }
        public static void SaveMapEnemyMeterEntity()
        {
            MapEnemyMeterEntityStore.SaveEntity(Instance.MapEnemyMeterEntity);
        }
        public static void SaveLogEntity()
        {
            LogEntityStore.SaveEntity(Instance.LogEntity);
        }
        public static void SaveItemEntityList()
        {
            ItemEntityStore.SaveEntityList(Instance.ItemEntityList);
        }

        /// <summary>
        /// Loads from the store on every call, skipping both the tutorial branch and the cache.
        /// </summary>
        public static IPlayerCoreEntityAccessorWritable GetPlayerCoreEntityWriterIgnoreTutorial()
        {
            return PlayerCoreEntityAccessor.NewWriter(PlayerCoreEntityStore.LoadPlayerCoreEntity());
        }
        /// <summary>
        /// The tutorial check runs before the cache check, so tutorial data wins even when a real
        /// entity is cached, and the tutorial result is never stored in the field.
        /// </summary>
        public PlayerCoreEntity GetPlayerCoreEntity()
        {
            if (TutorialModel.NeedsTutorialEntity())
            {
                return TutorialEntityRepository.GetPlayerCoreEntity();
            }
            if (PlayerCoreEntity != null) { return PlayerCoreEntity; }
            var entity = PlayerCoreEntityStore.LoadPlayerCoreEntity();
            PlayerCoreEntity = entity;
            return entity;
        }
        public MapEntity GetMapEntity()
        {
            if (TutorialModel.NeedsTutorialEntity())
            {
                return TutorialEntityRepository.GetMapEntity();
            }
            if (MapEntity != null) { return MapEntity; }
            // Going through GetPlayerCoreEntity also loads and caches the player core entity if it
            // is not yet cached.
            var entity = MapEntityStore.LoadEntity(PlayerCoreEntityAccessor.NewReader(GetPlayerCoreEntity()));
            MapEntity = entity;
            return entity;
        }
        /// <summary>
        /// The map type matters only on the first load; once cached, a call with a different map
        /// type gets the same meter until the field is cleared or replaced.
        /// </summary>
        public MapBossMeterEntity GetMapBossMeterEntity(MapMasterType mapMasterType)
        {
            if (TutorialModel.NeedsTutorialEntity())
            {
                return TutorialEntityRepository.GetMapBossMeterEntity();
            }
            if (MapBossMeterEntity != null) { return MapBossMeterEntity; }
            var entity = MapBossMeterEntityStore.LoadEntityWithMapType(mapMasterType);
            MapBossMeterEntity = entity;
            return entity;
        }
        /// <summary>
        /// As with the boss meter, the map type is used only when the cache is empty.
        /// </summary>
        public MapEnemyMeterEntity GetMapEnemyMeterEntity(MapMasterType mapMasterType)
        {
            if (TutorialModel.NeedsTutorialEntity())
            {
                return TutorialEntityRepository.GetMapEnemyMeterEntity();
            }
            if (MapEnemyMeterEntity != null) { return MapEnemyMeterEntity; }
            var entity = MapEnemyMeterEntityStore.LoadEntityWithMapType(mapMasterType);
            MapEnemyMeterEntity = entity;
            return entity;
        }

        /// <summary>
        /// Reconciles the stored item entities against the item records held in the player core
        /// entity: entities with no matching record are dropped, and unconsumed paid records that
        /// lack an entity are recreated.
        /// </summary>
        public List<ItemEntity> GetItemEntityList()
        {
            if (TutorialModel.NeedsTutorialEntity())
            {
                return TutorialEntityRepository.GetItemEntities();
            }
            if (ItemEntityList != null){return ItemEntityList;}
            var playerCoreAccessor = PlayerCoreEntityAccessor.NewReader(GetPlayerCoreEntity());
            var entityList = ItemEntityStore.LoadEntityList();
            var paiedItemMap = playerCoreAccessor.GetPaidItemMapShallowCopied();
            var itemMapShallowCopied = playerCoreAccessor.GetItemMapShallowCopied();

            // Paid tuples hold (entity id, item id, user item id, true); consumed paid records are
            // left out, so their entities are removed below.
            var playerPaiedIdInfoMap = paiedItemMap
                .Where(pair => pair.Value.Consumed == false)
                .Select(x => Tuple.Create(x.Value.ItemEntityId,x.Value.ItemId,x.Key,true))
                .ToList();
            // Unpaid tuples take the map key as the entity id, with user item id 0 and false
            // marking them unpaid; Concat needs both lists to share one tuple type.
            var playerNotPaiedIdInfo = itemMapShallowCopied
                .Select(x => Tuple.Create(x.Key,x.Value.ItemId,0,false))
                .ToList();
            var playerItemIdInfos = playerPaiedIdInfoMap.Concat(playerNotPaiedIdInfo).ToList();
            
            // A paid tuple matches on entity id or user item id, and the entity survives only if
            // every field agrees. Example: an entity with Id "a" and UserItemId 7 meets the paid
            // tuple ("b", type, 7, true). It matches on 7, fails the Id check and is removed, and
            // the step below recreates it with Id "b".
            entityList.RemoveAll(entity =>
            {
                var info = playerItemIdInfos.FindObjectOrNull(tuple =>
                {
                    if (tuple.Item4)
                    {
                        return tuple.Item1 == entity.Id || tuple.Item3 == entity.UserItemId;
                    }
                    else
                    {
                        return tuple.Item1 == entity.Id;
                    }
                });
                // No matching record means the entity is no longer owned, so it is removed.
                if (ReferenceEquals(info,null)){return true;}
                if (info.Item4)
                {
                    var removeItemFlag = !(entity.Id == info.Item1
                                           && entity.ItemTypeId == info.Item2
                                           && entity.UserItemId == info.Item3);
                    return removeItemFlag;
                }
                else
                {
                    var removeItemFlag = !(entity.Id == info.Item1
                                           && entity.ItemTypeId == info.Item2);
                    return removeItemFlag;
                }
            });
            
            // Compares the user ids of unconsumed paid records with those of the paid entities
            // still in the list.
            var playerPaiedItemEntityUserIds = paiedItemMap
                .Where(pair => pair.Value.Consumed == false)
                .Select(pair => pair.Key)
                .ToList();
            var entityPaiedItemUserIds = entityList
                .Where(entity => entity.IsPaiedItem())
                .Select(entity => entity.UserItemId)
                .ToList();
            
            // Example: paid keys {3,5,7} and surviving paid entity ids {5} give {3,7}, which are
            // recreated. Except is deferred, so each Contains call enumerates it again.
            var missingPaiedItemUserItemIds = playerPaiedItemEntityUserIds.Except(entityPaiedItemUserIds);
            // Recreated entities get only the item id from the constructor, plus the entity id and
            // user item id taken from the record.
            entityList.AddRange(paiedItemMap
                .Where(pair => missingPaiedItemUserItemIds.Contains(pair.Key))
                .Select((pair,i) => new ItemEntity(pair.Value.ItemId)
                {
                    Id = pair.Value.ItemEntityId,
                    UserItemId = pair.Key,
                }));
            ItemEntityList = entityList;
            return entityList;
        }
        
        public LogEntity GetLogEntity()
        {
            if (TutorialModel.NeedsTutorialEntity())
            {
                return TutorialEntityRepository.GetLogEntity();
            }
            if (LogEntity != null) { return LogEntity; }
            var entity = LogEntityStore.LoadEntity();
            LogEntity = entity;
            return entity;
        }
        public RoomEntity GetRoomEntity()
        {
            if (TutorialModel.NeedsTutorialEntity())
            {
                return TutorialEntityRepository.GetRoomEntity();
            }
            if (RoomEntity != null) { return RoomEntity; }
            // Room entities are never loaded from a store; a default instance is created and
            // cached.
            var entity = Telrinia.RoomEntity.NewDefaultInstance();
            RoomEntity = entity;
            return entity;
        }
        public PlayerEntity GetPlayerEntity()
        {
            if (TutorialModel.NeedsTutorialEntity())
            {
                return TutorialEntityRepository.GetPlayerEntity();
            }
            if (PlayerEntity != null) { return PlayerEntity; }
            // Builds the item list first so the store gets the set of existing item ids; the
            // HashSet drops duplicate ids.
            var ids = GetItemEntityList().Select(x => x.Id).ToList();
            var entity = PlayerEntityStore.LoadEntity(new HashSet<string>(ids));
            PlayerEntity = entity;
            return entity;
        }

        public List<CharacterEntity> GetCharacterEntityList()
        {
            if (TutorialModel.NeedsTutorialEntity())
            {
                return TutorialEntityRepository.GetCharacterEntityList();
            }
            if (CharacterEntityList != null) { return CharacterEntityList; }
            
            // Same item id set as the player entity load, alongside a reader over the player core
            // entity.
            var ids = GetItemEntityList().Select(x => x.Id).ToList();
            var entity = CharacterEntityStore.LoadEntityList(
                PlayerCoreEntityAccessor.NewReader(GetPlayerCoreEntity()),
                new HashSet<string>(ids)
            );
            CharacterEntityList = entity;
            return entity;
        }

        #region Mutable List Source Entity
        
        /// <summary>
        /// Searches the reconciled list, which is the tutorial list while a tutorial is needed, and
        /// returns the first entity whose Id equals itemId.
        /// </summary>
        [CanBeNull]
        public static ItemEntity FindItemEntityOrNull(string itemId)
        {
            return Instance.GetItemEntityList().FirstOrDefault(entity => entity.Id == itemId);
        }
        /// <summary>
        /// The list is fetched now, but filtering is deferred. Changes made to the list before the
        /// result is iterated are seen, and itemIds is enumerated once per entity.
        /// </summary>
        [NotNull]
        public static IEnumerable<ItemEntity> FindItemEntities(IEnumerable<string> itemIds)
        {
            return Instance.GetItemEntityList().Where(entity => itemIds.Contains(entity.Id));
        }
        
        /// <summary>
        /// Removes every entity with this id from the cached list, then updates the player core
        /// record so the next reconciliation does not bring the item back. Paid items are marked
        /// consumed, which the reconciliation skips, and unpaid ones are deleted by id.
        /// </summary>
        public static void RemoveItemEntity(ItemEntity item)
        {
            Instance.GetItemEntityList().RemoveAll(entity => entity.Id == item.Id);
            
            var writer = PlayerCoreEntityAccessor.NewWriter(Instance.GetPlayerCoreEntity());
            if (item.IsPaiedItem())
            {
                writer.ConsumePaidItemWithItemEntity(item,true);
            }
            else
            {
                writer.RemoveItemWithItemEntityId(item.Id,true);
            }
            
            DataStoreSingletonModel.SaveAllRequest(false);
        }
        /// <summary>
        /// Duplicates are detected through the player core record, not the cached list; when a
        /// record already exists, it returns false and changes nothing.
        /// </summary>
        public static bool AddItemEntityIfNotExsist(ItemEntity item)
        {
            var writer = PlayerCoreEntityAccessor.NewWriter(Instance.GetPlayerCoreEntity());
            if (item.IsPaiedItem())
            {
                if (writer.HasPaidItemOfItemEntity(item))
                {
                    return false;
                }
                writer.AddPaidItemWithItemEntity(item,true);
            }
            else
            {
                if (writer.HasItemOfItemEntity(item))
                {
                    return false;
                }
                writer.AddItemWithItemEntity(item,true);
            }
            

            // Appended only after the record is written, so the list and the player core record
            // agree before the save request.
            Instance.GetItemEntityList().Add(item);
            DataStoreSingletonModel.SaveAllRequest(false);
            return true;
        }
        #endregion
    }
    
}

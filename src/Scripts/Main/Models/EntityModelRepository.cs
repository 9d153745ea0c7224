/*
 * Keeps one shared registry of model objects. Static getters hand out the singleton models for
 * player, map, core, room, meters and log. Enemy, item and character models are cached in lists
 * keyed by entity id, so repeated lookups for one entity return the same model object until it is
 * removed or the caches are cleared. Character models are also tied to map membership:
 * AddCharacterToMap and RemoveCharacterFromMap keep the map between one and three characters and
 * announce each change through a subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;

namespace Telrinia
{
    public class EntityModelRepository
    {
        /// <summary>
        /// Created eagerly with the class. Its field initializers create the two subjects before
        /// the private constructor fills the three caches, so the static methods that go through
        /// Instance can use it at once.
        /// </summary>
        public static EntityModelRepository Instance = new EntityModelRepository();

        private EntityModelRepository()
        {
            _cachedCharacterEntityModels = new List<CharacterEntityModel>();
            _cachedEnemyEntityModels = new List<EnemyEntityModel>();
            _cachedItemEntityModels = new List<ItemEntityModel>();
        }

        public static PlayerEntityModel GetPlayerEntityModel()
        {
            return PlayerEntityModel.Instance;
        }

        public static MapEntityModel GetMapEntityModel()
        {
            return MapEntityModel.Instance;
        }

        public static PlayerCoreEntityModel GetPlayerCoreEntityModel()
        {
            return PlayerCoreEntityModel.Instance;
        }

        public static RoomEntityModel GetRoomEntityModel()
        {
            return RoomEntityModel.Instance;
        }

        public static MapBossMeterEntityModel GetBossMeterEntityModel()
        {
            return MapBossMeterEntityModel.Instance;
        }
        
        public static MapEnemyMeterEntityModel GetEnemyMeterEntityModel()
        {
            return MapEnemyMeterEntityModel.Instance;
        }

        public static LogEntityModel GetLogEntityModel()
        {
            return LogEntityModel.Instance;
        }

        public static EnemyEntityModel GetEnemyEntityModel(EnemyEntity entity)
        {
            // Linear search over the cache by id, where the first match wins. On a miss a new
            // model is built and added, so a second call with the same id returns that same
            // object.
            var model = Instance._cachedEnemyEntityModels.FirstOrDefault(x => x.GetId() == entity.Id);
            if (model != null)
            {
                return model;
            }

            model = new EnemyEntityModel(entity);
            Instance._cachedEnemyEntityModels.Add(model);
            return model;
        }

        /// <summary>
        /// Map data is left alone; later Get calls build new model objects instead of returning
        /// earlier ones.
        /// </summary>
        public static void ClearCachedModels()
        {
            Instance._cachedCharacterEntityModels.Clear();
            Instance._cachedEnemyEntityModels.Clear();
            Instance._cachedItemEntityModels.Clear();
        }

        public static void RemoveEnemyEntityModel(EnemyEntity entity)
        {
            // The enemy leaves the map list before the cache, and the count event fires last, so
            // listeners already see it gone from the map.
            GetMapEntityModel().GetEntity().Enemies.RemoveAll(enemy => enemy.Id == entity.Id);
            Instance._cachedEnemyEntityModels.RemoveAll(x => x.GetId() == entity.Id);
            EnemyModel.EnemyCountChangedEvent.OnNext(Unit.Default);
        }

        public static ItemEntityModel GetItemEntityModel(ItemEntity entity)
        {
            var model = Instance._cachedItemEntityModels.FirstOrDefault(x => x.GetId() == entity.Id);
            if (model != null)
            {
                return model;
            }

            model = new ItemEntityModel(entity);
            Instance._cachedItemEntityModels.Add(model);
            return model;
        }

        public static void RemoveItemEntityModel(ItemEntity entity)
        {
            // Only the cached model is dropped; unlike enemy removal, no map data changes and no
            // event is raised.
            Instance._cachedItemEntityModels.RemoveAll(x => x.GetId() == entity.Id);
        }

        [CanBeNull]
        public static CharacterEntityModel FindOrNullCharacterEntityModel([NotNull] string characterEntityId)
        {
            return Instance._cachedCharacterEntityModels.FirstOrDefault(x => x.GetId() == characterEntityId);
        }

        public static CharacterEntityModel GetCharacterEntityModel(CharacterEntity entity)
        {
            var model = FindOrNullCharacterEntityModel(entity.Id);
            if (model != null)
            {
                return model;
            }

            model = new CharacterEntityModel(entity);
            Instance._cachedCharacterEntityModels.Add(model);
            return model;
        }

        public static List<CharacterEntityModel> GetCharacterEntityModels()
        {
            // Every character on the map gets a model, created and cached here on first use, so
            // calling this also fills the cache.
            return GetMapEntityModel().GetCharacters().Select(GetCharacterEntityModel).ToList();
        }

        public static List<CharacterEntityModel> GetAliveCharacterEntityModelsOnMap()
        {
            return GetMapEntityModel()
                .GetCharacters()
                .Select(GetCharacterEntityModel)
                .Where(model => !model.IsDead() && !model.IsStayPowerStone())
                .ToList();
        }

        public static bool AddCharacterToMap([NotNull] string characterEntityId)
        {
            // The map holds at most three characters; with three ids present the call returns
            // false and changes nothing.
            if (GetMapEntityModel().GetEntity().CharacterIds.Count >= 3)
            {
                return false;
            }

            // An id that CharacterModel.FindWithId cannot resolve trips an assertion failure and
            // returns false.
            var entity = CharacterModel.FindWithId(characterEntityId);
            if (entity == null)
            {
                AssertUtils.Failure("cant get character " + characterEntityId);
                return false;
            }

            // The model is reset before the id joins the map, and the event fires last, so
            // subscribers see the character already placed.
            GetCharacterEntityModel(entity).ResetForAddToMap();
            GetMapEntityModel().AddCharacter(characterEntityId);
            Instance._characterEntityModelAddToMapEvent.OnNext(characterEntityId);
            return true;
        }

        public static bool RemoveCharacterFromMap([NotNull] string characterEntityId)
        {
            // Removing the only character on the map returns false.
            if (GetMapEntityModel().GetEntity().CharacterIds.Count <= 1)
            {
                return false;
            }

            GetMapEntityModel().RemoveCharacter(characterEntityId);
            // Dropping the cached model means a later re-add builds a fresh one.
            Instance._cachedCharacterEntityModels.RemoveAll(model => model.GetId() == characterEntityId);
            Instance._characterEntityModelRemoveFromMapEvent.OnNext(characterEntityId);
            return true;
        }

        public static IObservable<string> CharacterRemoveFromMapEvent => Instance._characterEntityModelRemoveFromMapEvent;

        private readonly Subject<string> _characterEntityModelRemoveFromMapEvent = new Subject<string>();

        /// <summary>
        /// Turns each id pushed by AddCharacterToMap back into a CharacterEntity, dropping ids that
        /// cannot be resolved; each read of this property builds a new pipeline over the same
        /// subject.
        /// </summary>
        public static IObservable<CharacterEntity> CharacterEntityAddToMapEvent =>
            Instance._characterEntityModelAddToMapEvent.Select(CharacterModel.FindWithId).IgnoreNull();

        private readonly Subject<string> _characterEntityModelAddToMapEvent = new Subject<string>();

        private readonly List<CharacterEntityModel> _cachedCharacterEntityModels;
        private readonly List<EnemyEntityModel> _cachedEnemyEntityModels;
        private readonly List<ItemEntityModel> _cachedItemEntityModels;
    }
}

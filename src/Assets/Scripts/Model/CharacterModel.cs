/*
 * Acts as the central character event hub and loader. A private singleton holds UniRx subjects for
 * HP, state, position, level-up and item events, and the static properties expose those same
 * subjects, so every publisher and subscriber shares them. The per-character streams filter a
 * subject by character id, and the behavior variants prepend the value read when the method is
 * called. The class also loads prefabs and animator controllers through observables backed by
 * coroutines, looks up characters by id, and adds new characters to both the entity list and the
 * player core data before requesting a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Eppy;
using JetBrains.Annotations;

namespace Telrinia
{
    public class CharacterModel
    {
        private readonly Subject<CharacterEntity> _hpChangedEvent = new Subject<CharacterEntity>();
        private readonly Subject<CharacterEntity> _stateChangedEvent = new Subject<CharacterEntity>();
        private readonly Subject<CharacterEntity> _stateDistinguishedChangedEvent = new Subject<CharacterEntity>();
        private readonly Subject<CharacterEntity> _mapPositionIndexChangedEvent = new Subject<CharacterEntity>();
        private readonly Subject<CharacterEntity> _levelUpEvent = new Subject<CharacterEntity>();
        private readonly Subject<Eppy.Tuple<CharacterEntity, ItemEntity>> _addItemChangedEvent = new Subject<Eppy.Tuple<CharacterEntity, ItemEntity>>();

        public static readonly CharacterModel Instance = new CharacterModel();

        private CharacterModel()
        {
        }

        /// <summary>
        /// キャラクターのアニメーションバインディングを呼ぶObservable
        /// </summary>
        public static IObservable<RuntimeAnimatorController> GetCharacterAnimatorControllerObservable(CharacterMasterType characterMasterType)
        {
            // Emits the loaded controller once and completes; the as cast gives null if the asset
            // is of another type.
            return Observable.FromCoroutine<RuntimeAnimatorController>(observer => LoadCharacterAnimatorController(characterMasterType, observer));
        }

        //プレハブのObservableを返す
        public static IObservable<GameObject> GetCharacterPrefabObservable()
        {
            return Observable.FromCoroutine<GameObject>(LoadCharacterPrefab);
        }

        static System.Collections.IEnumerator LoadCharacterAnimatorController(CharacterMasterType characterMasterType, IObserver<RuntimeAnimatorController> observer)
        {
            var req = TelriniaCommonsAssetsLoader.LoadAsyncCharacterAnimatorController(characterMasterType);
            yield return req;
            observer.OnNext(req.asset as RuntimeAnimatorController);
            observer.OnCompleted();
        }

        static System.Collections.IEnumerator LoadCharacterPrefab(IObserver<GameObject> observer)
        {
            var req = TelriniaCommonsAssetsLoader.LoadAsyncCharacterPrefab();
            yield return req;
            observer.OnNext(req.asset as GameObject);
            observer.OnCompleted();
        }

        //初期のキャラクターを違う値で取れる
        public static CharacterEntity LoadInitialCharacter()
        {
            // Builds the entity from the first character of the player core entity that
            // PlayerCoreEntityStore returns.
            PlayerCoreCharacter playerCoreCharacter = PlayerCoreEntityAccessor.NewReader(PlayerCoreEntityStore.LoadPlayerCoreEntity()).GetFirstCharacter();

            return CharacterEntity.NewInstanceWithPlayerCoreCharacter(playerCoreCharacter);
        }

        /// <summary>
        /// キャラクターIDに合致するモデルを返す
        /// なければ生成して返す
        /// </summary>
        public static CharacterEntityModel FindOrCreateModelOrNull([NotNull]string characterId)
        {
            // Looks only among the map's characters, wraps each match through
            // EntityModelRepository.GetCharacterEntityModel, and returns the first one, or the
            // default value when no character on the map has this id.
            return EntityModelRepository.GetMapEntityModel().GetCharacters().Where(x => x.Id == characterId).Select(EntityModelRepository.GetCharacterEntityModel).FirstOrDefault();
        }

        //HP増減のイベント
        public static Subject<CharacterEntity> HpChangedEvent => Instance._hpChangedEvent;

        //エンティティのステートのイベント
        public static Subject<CharacterEntity> StateChangedEvent => Instance._stateChangedEvent;

        public static Subject<CharacterEntity> StateDistinguishedChangedEvent => Instance._stateDistinguishedChangedEvent;

        public static Subject<CharacterEntity> MapPositionIndexChangedEvent => Instance._mapPositionIndexChangedEvent;

        public static Subject<CharacterEntity> LevelUpEvent => Instance._levelUpEvent;
        public static Subject<Eppy.Tuple<CharacterEntity, ItemEntity>> AddItemChangedEvent => Instance._addItemChangedEvent;

        public static IObservable<float> GetHpBehaviorObservableOf(CharacterEntityModel entityModel)
        {
            string characterEntityId = entityModel.GetId();

            // Observable.Return captures Hp when this method runs, not when a subscriber
            // subscribes, so a late subscriber first sees that older value and then each later HP
            // event for this id.
            return Observable.Merge(
                Observable.Return(entityModel.Hp),
                HpChangedEvent.Where(x => x.Id == characterEntityId).Select(x => x.Hp));
        }

        //全キャラのステート
        public static IObservable<CharacterEntityState> GetStateObservableOfAll()
        {
            return StateChangedEvent.Select(x => x.State);
        }

        //全キャラの区別されたステート
        public static IObservable<CharacterEntity> GetStateDistinguishedBehaviorObservableOfAll()
        {
            // Emits every character on the map at the time of the call, then each later
            // distinguished-state event. The character list is read here, not on subscription.
            return Observable.Merge(
                Observable.Return(EntityModelRepository.GetMapEntityModel().GetCharacters()).SelectMany(x => x),
                StateDistinguishedChangedEvent);
        }

        //一つのキャラのステートのビヘイビアースレッド
        public static IObservable<CharacterEntityState> GetStateBehaviorObservableOf(CharacterEntityModel entityModel)
        {
            string characterEntityId = entityModel.GetId();

            return Observable.Merge(
                Observable.Return(entityModel.State),
                StateChangedEvent.Where(x => x.Id == characterEntityId).Select(x => x.State));
        }

        public static IObservable<CharacterEntity> GetMapPositionIndexBehaviorObservableOfAll()
        {
            return Observable.Merge(
                Observable.Return(EntityModelRepository.GetMapEntityModel().GetCharacters()).SelectMany(x => x), MapPositionIndexChangedEvent);
        }

        public static IObservable<int> GetMapPositionIndexBehaviorObservableOf(CharacterEntityModel entityModel)
        {
            string characterEntityId = entityModel.GetId();

            // Starts from MapPositionIndexSubject, the property that AttackEnemy sets, and then
            // follows MapPositionIndex from this character's change events.
            return Observable.Merge(
                Observable.Return(entityModel.MapPositionIndexSubject),
                MapPositionIndexChangedEvent.Where(x => x.Id == characterEntityId).Select(x => x.MapPositionIndex));
        }

        public static IObservable<CharacterEntity> GetLevelUpObservableOf(CharacterEntityModel entityModel)
        {
            string characterEntityId = entityModel.GetId();

            // Has no initial value, so a subscriber receives only the level-ups published after it
            // subscribes.
            return LevelUpEvent.Where(x => x.Id == characterEntityId);
        }

        public static IObservable<ItemEntity> GetAddItemObservableOf(CharacterEntityModel entityModel)
        {
            string characterEntityId = entityModel.GetId();

            // Item1 of the tuple identifies the character, and only Item2, the item, is passed on.
            return AddItemChangedEvent.Where(x => x.Item1.Id == characterEntityId).Select(x => x.Item2);
        }

        //新規で得られるキャラクター一覧を返す
        [NotNull]
        public static HashSet<string> GetDefaultCharacterEntityIdSet([NotNull]IPlayerCoreEntityAccessorReadable playerCoreEntityReader)
        {
            // The set always holds exactly one id, that of the player's first character.
            var firstCharacter = playerCoreEntityReader.GetFirstCharacter();
            HashSet<string> characterIds = new HashSet<string>();
            characterIds.Add(firstCharacter.CharacterEntityId);
            return characterIds;
        }

        /// <summary>
        /// IDから探す、見つからなかったらnull
        /// </summary>
        [CanBeNull]
        public static CharacterEntity FindWithId([NotNull]string characterId)
        {
            // List.Find returns null when nothing matches. Unlike FindOrCreateModelOrNull, this
            // searches the whole entity list rather than only the map's characters.
            return EntityRepository.Instance.GetCharacterEntityList().Find(entity => entity.Id == characterId);
        }

        public static void AddNewCharacter(CharacterMasterType characterMasterType)
        {
            // The entity goes into the in-memory list first and is then recorded through the
            // player core writer, after which a save of all data is requested.
            CharacterEntity characterEntity = CharacterEntity.NewInstance(characterMasterType, 1);
            EntityRepository.Instance.GetCharacterEntityList().Add(characterEntity);
            
            EntityModelRepository.GetPlayerCoreEntityModel().GetEntityWriter().AddCharacterWithEntity(characterEntity, true);
            DataStoreSingletonModel.SaveAllRequest(true);
        }
    }
}

/*
 * Holds a hard-coded, in-memory set of game entities for use while the tutorial runs, with one
 * cached slot per entity kind on the shared Instance. Each static Get method builds its entity on
 * first use through the matching private Create method and publishes it with
 * Interlocked.CompareExchange. Later calls then return that same object until ResetEntities clears
 * every slot. Four Create methods (player core, character list, map and player) read
 * TutorialModel.GetCurrentTutorialStatus, so a cached entity reflects the tutorial step at the
 * moment it was first requested. Nothing here calls EasySave2Utils.
 */
using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;

namespace Telrinia
{
    /// <summary>
    /// tip：チュートリアル中に使用するエンティティを返すクラス。
    /// </summary>
    public class TutorialEntityRepository
    {
        /// <summary>
        /// 肉を焼く娘 + 加湿器
        /// </summary>
        private const string TutorialCharacterItemId_1 = "TutorialCharacterItemId_1";

        /// <summary>
        /// アドバンスさばき包丁
        /// </summary>
        private const string TutorialPlayerItemId_1 = "TutorialPlayerItemId_1";

        /// <summary>
        /// こだわりタイマー + 加湿器
        /// </summary>
        private const string TutorialPlayerItemId_30 = "TutorialPlayerItemId_30";

        /// <summary>
        /// This is the single instance whose fields every static Get method reads and writes.
        /// </summary>
        public static readonly TutorialEntityRepository Instance =
            new TutorialEntityRepository();

        /// <summary>
        /// The constructor is public, but the Get methods never touch any instance other than
        /// Instance. The fields of a separately constructed object are only filled if something
        /// assigns them directly.
        /// </summary>
        public TutorialEntityRepository()
        {
            // ignored
        }

        /// <summary>
        /// このクラスで保持している、全てのエンティティを削除する。
        /// </summary>
        public void ResetEntities()
        {
            // Clearing all ten slots makes the next call to each Get method rebuild from the
            // tutorial status at that time. Without this, entities shaped for an earlier step
            // would keep being returned after the status changes.
            _roomEntity = null;
            _logEntity = null;
            _mapEnemyMeterEntity = null;
            _mapBossMeterEntity = null;
            _playerCoreEntity = null;
            _characterEntities = null;
            _mapEntity = null;
            _playerEntity = null;
            _itemEntities = null;
            _characterEntity = null;
        }

        /// <summary>
        /// 店舗で購入したエンティティを保持する
        /// </summary>
        [CanBeNull]
        private RoomEntity _roomEntity;

        /// <summary>
        /// ログ
        /// </summary>
        [CanBeNull]
        private LogEntity _logEntity;

        /// <summary>
        /// 通常の敵を倒したの経験値
        /// </summary>
        [CanBeNull]
        private MapEnemyMeterEntity _mapEnemyMeterEntity;

        /// <summary>
        /// ボスを倒したの経験値
        /// </summary>
        [CanBeNull]
        private MapBossMeterEntity _mapBossMeterEntity;

        /// <summary>
        /// プレイヤーの情報を保存
        /// </summary>
        [CanBeNull]
        private PlayerCoreEntity _playerCoreEntity;

        /// <summary>
        /// 獲得したキャラクターを格納した配列
        /// </summary>
        [CanBeNull]
        private List<CharacterEntity> _characterEntities;

        /// <summary>
        /// マップのゲージ、キャラクター、敵、ドロップアイテムなどを管理するエンティティ
        /// </summary>
        [CanBeNull]
        private MapEntity _mapEntity;

        /// <summary>
        /// 獲得した装備品
        /// </summary>
        [CanBeNull]
        private PlayerEntity _playerEntity;

        /// <summary>
        /// Caches the three tutorial items built by CreateItemEntities, which the character and
        /// player item id sets refer to by id.
        /// </summary>
        [CanBeNull]
        private List<ItemEntity> _itemEntities;

        /// <summary>
        ///     最初のキャラクターのエンティティ
        /// </summary>
        [CanBeNull]
        private CharacterEntity _characterEntity;

        /// <summary>
        /// <see cref="RoomEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>チュートリアル用のRoom状態</returns>
        [NotNull]
        public static RoomEntity GetRoomEntity()
        {
            // The pattern here is shared by all ten Get methods: check the slot, build a candidate
            // only when it is empty, publish it atomically, then return whatever the slot holds.
            if (Instance._roomEntity == null)
            {
                var loadedInstance = CreateRoomEntity();
                // The candidate is stored only if the slot is still null. If another caller
                // published first, this candidate is discarded, so every caller shares one object.
                Interlocked.CompareExchange(ref Instance._roomEntity, loadedInstance, null);
            }

            // Reading the field again instead of returning loadedInstance means a caller that lost
            // the race gets the winner's object.
            return Instance._roomEntity;
        }

        /// <summary>
        /// <see cref="RoomEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="RoomEntity"/> のインスタンス。</returns>
        [NotNull]
        private static RoomEntity CreateRoomEntity()
        {
            // The room state does not depend on the tutorial status, so the cached room stays the
            // same across steps until ResetEntities.
            return RoomEntity.NewDefaultInstance();
        }

        /// <summary>
        /// <see cref="LogEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>ログ</returns>
        [NotNull]
        public static LogEntity GetLogEntity()
        {
            if (Instance._logEntity == null)
            {
                var loadedInstance = CreateLogEntity();
                // Same publish-once step as in GetRoomEntity.
                Interlocked.CompareExchange(ref Instance._logEntity, loadedInstance, null);
            }

            return Instance._logEntity;
        }

        /// <summary>
        /// <see cref="LogEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="LogEntity"/> のインスタンス。</returns>
        [NotNull]
        private static LogEntity CreateLogEntity()
        {
            // This is the same default that LogEntityStore.LoadEntity falls back to. The tutorial
            // status is not consulted.
            return LogEntity.NewDefaultInstance();
        }

        /// <summary>
        /// <see cref="MapEnemyMeterEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>通常の敵を倒したの経験値</returns>
        [NotNull]
        public static MapEnemyMeterEntity GetMapEnemyMeterEntity()
        {
            if (Instance._mapEnemyMeterEntity == null)
            {
                var loadedInstance = CreateMapEnemyMeterEntity();
                // Same publish-once step as in GetRoomEntity.
                Interlocked.CompareExchange(ref Instance._mapEnemyMeterEntity, loadedInstance, null);
            }

            return Instance._mapEnemyMeterEntity;
        }

        /// <summary>
        /// <see cref="MapEnemyMeterEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="MapEnemyMeterEntity"/> のインスタンス。</returns>
        [NotNull]
        private static MapEnemyMeterEntity CreateMapEnemyMeterEntity()
        {
            // The meter is built for MapMasterType.Room, the one map CreatePlayerCoreEntity
            // unlocks for every tutorial step.
            return MapEnemyMeterEntity.NewInstance(MapMasterType.Room);
        }

        /// <summary>
        /// <see cref="MapBossMeterEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>舞台でボスを倒したの経験値</returns>
        [NotNull]
        public static MapBossMeterEntity GetMapBossMeterEntity()
        {
            if (Instance._mapBossMeterEntity == null)
            {
                var loadedInstance = CreateMapBossMeterEntity();
                // Same publish-once step as in GetRoomEntity.
                Interlocked.CompareExchange(ref Instance._mapBossMeterEntity, loadedInstance, null);
            }

            return Instance._mapBossMeterEntity;
        }

        /// <summary>
        /// <see cref="MapBossMeterEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="MapBossMeterEntity"/> のインスタンス。</returns>
        [NotNull]
        private static MapBossMeterEntity CreateMapBossMeterEntity()
        {
            // Like the enemy meter, this is bound to MapMasterType.Room, regardless of tutorial
            // status.
            return MapBossMeterEntity.NewInstance(MapMasterType.Room);
        }

        /// <summary>
        /// <see cref="PlayerCoreEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>プレイヤーの情報を保存</returns>
        [NotNull]
        public static PlayerCoreEntity GetPlayerCoreEntity()
        {
            if (Instance._playerCoreEntity == null)
            {
                var loadedInstance = CreatePlayerCoreEntity();
                // Same publish-once step as in GetRoomEntity.
                Interlocked.CompareExchange(ref Instance._playerCoreEntity, loadedInstance, null);
            }

            return Instance._playerCoreEntity;
        }

        /// <summary>
        /// <see cref="PlayerCoreEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="PlayerCoreEntity"/> のインスタンス。</returns>
        [NotNull]
        private static PlayerCoreEntity CreatePlayerCoreEntity()
        {
            // All three branches build the same single character, empty item and paid-item maps,
            // and Room-only unlock. Only the starting money differs: 50 for PhotoQuest and
            // SecondBattle, 200 for BossBattle, and 0 for everything else.
            switch (TutorialModel.GetCurrentTutorialStatus())
            {
                // Two statuses share this branch by fall-through.
                case TutorialStatus.NowCharacterPhotoQuest:
                case TutorialStatus.NowCharacterSecondBattle:
                {
                    // The id "tutorial_character_entity_01" must match the id used in
                    // CreateCharacterEntityList and CreateMapEntity, so the player's character,
                    // the character entity and the map's character set all name the same
                    // character.
                    var playerCoreCharacters = new List<PlayerCoreCharacter>();
                    // キャラクター：（彼女）
                    playerCoreCharacters.Add(
                        PlayerCoreCharacter.NewInstance("tutorial_character_entity_01", CharacterMasterType.Mike, 1)
                    );
                    // This wraps the one-character list.
                    var playerCoreCharacterList = PlayerCoreCharacterList.NewInstance(playerCoreCharacters);

                    var playerCoreMoney = 50; // お金 50円
                    var playerCoreMeat = 0; // 食材 0個

                    var playerCoreItems = new Dictionary<string, PlayerCoreItem>();
                    // The core item map stays empty at every step, even when CreatePlayerEntity
                    // gives the player a tutorial item id.
                    var playerCoreItemMap = PlayerCoreItemMap.NewInstance(playerCoreItems);

                    var playerCoreUnlockedMapMasterTypes = new HashSet<MapMasterType>();
                    // This keeps Room reachable, matching the map type of both tutorial meters.
                    playerCoreUnlockedMapMasterTypes.Add(MapMasterType.Room); // 最初から舞台：部屋でに行けます

                    // The paid item map, the int set and the int-to-string dictionary are all
                    // passed empty.
                    return PlayerCoreEntity.NewInstance(
                        playerCoreCharacterList,
                        playerCoreMoney,
                        playerCoreMeat,
                        playerCoreItemMap,
                        playerCoreUnlockedMapMasterTypes,
                        PlayerCorePaidItemMap.NewInstance(new Dictionary<int, PlayerCorePaidItem>()),
                        new HashSet<int>(),
                        new Dictionary<int, string>()
                    );
                }
                // This branch is identical to the one above except that it starts with 200 instead
                // of 50.
                case TutorialStatus.NowCharacterBossBattle:
                {
                    var playerCoreCharacters = new List<PlayerCoreCharacter>();
                    // キャラクター：（彼女）
                    playerCoreCharacters.Add(
                        PlayerCoreCharacter.NewInstance("tutorial_character_entity_01", CharacterMasterType.Mike, 1)
                    );
                    var playerCoreCharacterList = PlayerCoreCharacterList.NewInstance(playerCoreCharacters);

                    var playerCoreMoney = 200; // お金 200円
                    var playerCoreMeat = 0; // 食材 0個

                    var playerCoreItems = new Dictionary<string, PlayerCoreItem>();
                    var playerCoreItemMap = PlayerCoreItemMap.NewInstance(playerCoreItems);

                    var playerCoreUnlockedMapMasterTypes = new HashSet<MapMasterType>();
                    playerCoreUnlockedMapMasterTypes.Add(MapMasterType.Room); // 最初から舞台：部屋でに行けます

                    return PlayerCoreEntity.NewInstance(
                        playerCoreCharacterList,
                        playerCoreMoney,
                        playerCoreMeat,
                        playerCoreItemMap,
                        playerCoreUnlockedMapMasterTypes,
                        PlayerCorePaidItemMap.NewInstance(new Dictionary<int, PlayerCorePaidItem>()),
                        new HashSet<int>(),
                        new Dictionary<int, string>()
                    );
                }
                // Every status other than the three named above lands here, including None, Gacha,
                // Gohan, FirstBattle and Finish, and starts with no money.
                default:
                {
                    var playerCoreCharacters = new List<PlayerCoreCharacter>();
                    // キャラクター：（彼女）
                    playerCoreCharacters.Add(
                        PlayerCoreCharacter.NewInstance("tutorial_character_entity_01", CharacterMasterType.Mike, 1)
                    );
                    var playerCoreCharacterList = PlayerCoreCharacterList.NewInstance(playerCoreCharacters);

                    var playerCoreMoney = 0; // お金 0円
                    var playerCoreMeat = 0; // 食材 0個

                    var playerCoreItems = new Dictionary<string, PlayerCoreItem>();
                    var playerCoreItemMap = PlayerCoreItemMap.NewInstance(playerCoreItems);

                    var playerCoreUnlockedMapMasterTypes = new HashSet<MapMasterType>();
                    playerCoreUnlockedMapMasterTypes.Add(MapMasterType.Room); // 最初から舞台：部屋でに行けます

                    return PlayerCoreEntity.NewInstance(
                        playerCoreCharacterList,
                        playerCoreMoney,
                        playerCoreMeat,
                        playerCoreItemMap,
                        playerCoreUnlockedMapMasterTypes,
                        PlayerCorePaidItemMap.NewInstance(new Dictionary<int, PlayerCorePaidItem>()),
                        new HashSet<int>(),
                        new Dictionary<int, string>()
                    );
                }
            }
        }

        /// <summary>
        /// <see cref="List{T}"/>型の <see cref="CharacterEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>獲得したキャラクターを格納した配列</returns>
        [NotNull]
        public static List<CharacterEntity> GetCharacterEntityList()
        {
            if (Instance._characterEntities == null)
            {
                var loadedInstance = CreateCharacterEntityList();
                // Same publish-once step as in GetRoomEntity.
                Interlocked.CompareExchange(ref Instance._characterEntities, loadedInstance, null);
            }

            return Instance._characterEntities;
        }

        /// <summary>
        /// <see cref="List{T}"/>型の <see cref="CharacterEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="List{T}"/>型の <see cref="CharacterEntity"/> のインスタンス。</returns>
        [NotNull]
        private static List<CharacterEntity> CreateCharacterEntityList()
        {
            // This runs on every path, but only its CharactertTypeValue is used. Each case builds
            // a new entity with the fixed tutorial id.
            var characterEntity = CharacterModel.LoadInitialCharacter();
            
            // Every case returns a one-element list at MapPositionIndex 10. The cases differ in
            // the second NewInstance argument (2 for PhotoQuest, SecondBattle and BossBattle, 1
            // otherwise), in pose, in state, and in whether the character item is attached.
            switch (TutorialModel.GetCurrentTutorialStatus())
            {
                // This is the only case that sets a pose.
                case TutorialStatus.NowCharacterPhotoQuest:
                {
                    var characterEntityId = "tutorial_character_entity_01";
                    var nowCharacterEntity = CharacterEntity.NewInstance(
                        characterEntity.CharactertTypeValue, 
                        2, 
                        characterEntityId
                    );
                    nowCharacterEntity.PoseName = CharacterPoseMaster.Sit.PoseName;
                    nowCharacterEntity.MapPositionIndex = 10;
                    // This replaces any item set NewInstance made with just the character item,
                    // whose ItemEntity comes from CreateItemEntities.
                    nowCharacterEntity.ItemIds = new HashSet<string>
                    {
                        TutorialCharacterItemId_1
                    };

                    var characterEntityList = new List<CharacterEntity>();
                    characterEntityList.Add(nowCharacterEntity);
                    return characterEntityList;
                }
                // This matches PhotoQuest except that no pose is set.
                case TutorialStatus.NowCharacterSecondBattle:
                {
                    var characterEntityId = "tutorial_character_entity_01";
                    var nowCharacterEntity = CharacterEntity.NewInstance(
                        characterEntity.CharactertTypeValue, 
                        2, 
                        characterEntityId
                    );
                    nowCharacterEntity.MapPositionIndex = 10;
                    nowCharacterEntity.ItemIds = new HashSet<string>
                    {
                        TutorialCharacterItemId_1
                    };

                    var characterEntityList = new List<CharacterEntity>();
                    characterEntityList.Add(nowCharacterEntity);
                    return characterEntityList;
                }
                // This matches SecondBattle but also sets the entity state.
                case TutorialStatus.NowCharacterBossBattle:
                {
                    var characterEntityId = "tutorial_character_entity_01";
                    var nowCharacterEntity = CharacterEntity.NewInstance(
                        characterEntity.CharactertTypeValue,
                        2, 
                        characterEntityId
                    );
                    // Only the boss battle step starts the character in this state.
                    nowCharacterEntity.State = CharacterEntityState.STAY_POWER_STONE;
                    nowCharacterEntity.MapPositionIndex = 10;
                    nowCharacterEntity.ItemIds = new HashSet<string>
                    {
                        TutorialCharacterItemId_1
                    };

                    var characterEntityList = new List<CharacterEntity>();
                    characterEntityList.Add(nowCharacterEntity);
                    return characterEntityList;
                }
                // This case still carries the character item but passes 1 instead of 2.
                case TutorialStatus.NowCharacterFirstBattle:
                {
                    var characterEntityId = "tutorial_character_entity_01";
                    var nowCharacterEntity = CharacterEntity.NewInstance(
                        characterEntity.CharactertTypeValue,
                        1, 
                        characterEntityId
                    );
                    nowCharacterEntity.MapPositionIndex = 10;
                    nowCharacterEntity.ItemIds = new HashSet<string>
                    {
                        TutorialCharacterItemId_1
                    };

                    var characterEntityList = new List<CharacterEntity>();
                    characterEntityList.Add(nowCharacterEntity);
                    return characterEntityList;
                }
                // These two statuses share one branch. ItemIds is left as NewInstance set it, so
                // the character holds no tutorial item here.
                case TutorialStatus.NowCharacterGacha:
                case TutorialStatus.NowCharacterGohan:
                {
                    var characterEntityId = "tutorial_character_entity_01";
                    var nowCharacterEntity = CharacterEntity.NewInstance(
                        characterEntity.CharactertTypeValue, 
                        1, 
                        characterEntityId
                    );
                    nowCharacterEntity.MapPositionIndex = 10;

                    var characterEntityList = new List<CharacterEntity>();
                    characterEntityList.Add(nowCharacterEntity);
                    return characterEntityList;
                }
                // The built entity is the same as the Gacha/Gohan branch.
                case TutorialStatus.None:
                {
                    var characterEntityId = "tutorial_character_entity_01";
                    var nowCharacterEntity = CharacterEntity.NewInstance(
                        characterEntity.CharactertTypeValue, 
                        1, 
                        characterEntityId
                    );
                    nowCharacterEntity.MapPositionIndex = 10;

                    var characterEntityList = new List<CharacterEntity>();
                    characterEntityList.Add(nowCharacterEntity);
                    return characterEntityList;
                }
                // Finish and any unlisted status also get the plain entity, with no item set
                // assigned.
                case TutorialStatus.Finish:
                default:
                {
                    var characterEntityId = "tutorial_character_entity_01";
                    var nowCharacterEntity = CharacterEntity.NewInstance(
                        characterEntity.CharactertTypeValue, 
                        1, 
                        characterEntityId
                    );
                    nowCharacterEntity.MapPositionIndex = 10;

                    var characterEntityList = new List<CharacterEntity>();
                    characterEntityList.Add(nowCharacterEntity);
                    return characterEntityList;
                }
            }
        }

        /// <summary>
        /// <see cref="MapEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>マップのゲージ、キャラクター、敵、ドロップアイテムなどを管理するエンティティ</returns>
        [NotNull]
        public static MapEntity GetMapEntity()
        {
            if (Instance._mapEntity == null)
            {
                var loadedInstance = CreateMapEntity();
                // Same publish-once step as in GetRoomEntity.
                Interlocked.CompareExchange(ref Instance._mapEntity, loadedInstance, null);
            }

            return Instance._mapEntity;
        }

        /// <summary>
        /// <see cref="MapEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="MapEntity"/> のインスタンス。</returns>
        [NotNull]
        private static MapEntity CreateMapEntity()
        {
            // The map's character set holds only the same tutorial id used for the player's
            // character and the character entity.
            var characterEntityId = "tutorial_character_entity_01";
            var characterIdSet = new HashSet<string> { characterEntityId };
            
            // Only the three battle steps add enemies; every other status gets the default map for
            // the single character.
            switch (TutorialModel.GetCurrentTutorialStatus())
            {
                case TutorialStatus.None:
                {
                    return MapEntity.NewDefaultInstance(characterIdSet);
                }
                case TutorialStatus.NowCharacterGacha:
                {
                    return MapEntity.NewDefaultInstance(characterIdSet);
                }
                case TutorialStatus.NowCharacterGohan:
                {
                    return MapEntity.NewDefaultInstance(characterIdSet);
                }
                case TutorialStatus.NowCharacterFirstBattle:
                {
                    var mapEntity = MapEntity.NewDefaultInstance(characterIdSet);
                    // This replaces whatever enemy list the default instance holds, so only the
                    // listed enemies appear.
                    mapEntity.Enemies = new List<EnemyEntity>
                    {
                        new EnemyEntity(EnemyMaster.Harisen)
                        {
                            // A single Harisen is placed at index 5, while the character sits at
                            // 10.
                            MapPositionIndex = 5,
                        }
                    };
                    return mapEntity;
                }
                case TutorialStatus.NowCharacterPhotoQuest:
                {
                    return MapEntity.NewDefaultInstance(characterIdSet);
                }
                case TutorialStatus.NowCharacterSecondBattle:
                {
                    var mapEntity = MapEntity.NewDefaultInstance(characterIdSet);
                    // Three Harisen are listed in the order 7, 3, 5; list order and map position
                    // are independent.
                    mapEntity.Enemies = new List<EnemyEntity>
                    {
                        new EnemyEntity(EnemyMaster.Harisen)
                        {
                            MapPositionIndex = 7,
                        },
                        new EnemyEntity(EnemyMaster.Harisen)
                        {
                            MapPositionIndex = 3,
                        },
                        new EnemyEntity(EnemyMaster.Harisen)
                        {
                            MapPositionIndex = 5,
                        }
                    };
                    return mapEntity;
                }
                case TutorialStatus.NowCharacterBossBattle:
                {
                    var mapEntity = MapEntity.NewDefaultInstance(characterIdSet);
                    // The boss step has one Kaizyu at index 7 and no other enemies.
                    mapEntity.Enemies = new List<EnemyEntity>
                    {
                        new EnemyEntity(EnemyMaster.Kaizyu)
                        {
                            MapPositionIndex = 7,
                        }
                    };
                    return mapEntity;
                }
                case TutorialStatus.Finish:
                default:
                {
                    // Finish and any unlisted status get the default map, like None.
                    return MapEntity.NewDefaultInstance(characterIdSet);
                }
            }
        }

        /// <summary>
        /// <see cref="PlayerEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>獲得した装備品</returns>
        [NotNull]
        public static PlayerEntity GetPlayerEntity()
        {
            if (Instance._playerEntity == null)
            {
                var loadedInstance = CreatePlayerEntity();
                // Same publish-once step as in GetRoomEntity.
                Interlocked.CompareExchange(ref Instance._playerEntity, loadedInstance, null);
            }

            return Instance._playerEntity;
        }

        /// <summary>
        /// <see cref="PlayerEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="PlayerEntity"/> のインスタンス。</returns>
        [NotNull]
        private static PlayerEntity CreatePlayerEntity()
        {
            // Only Gohan, SecondBattle and BossBattle change the default player, with different
            // items or power-stone HP at each.
            switch (TutorialModel.GetCurrentTutorialStatus())
            {
                case TutorialStatus.NowCharacterGacha:
                {
                    return PlayerEntity.NewDefaultInstance();
                }
                case TutorialStatus.NowCharacterGohan:
                {
                    var playerEntity = PlayerEntity.NewDefaultInstance();
                    // This gives the player TutorialPlayerItemId_1, replacing the default item
                    // set.
                    playerEntity.ItemIds = new HashSet<string>
                    {
                        TutorialPlayerItemId_1,
                    };
                    return playerEntity;
                }
                case TutorialStatus.NowCharacterFirstBattle:
                {
                    return PlayerEntity.NewDefaultInstance();
                }
                case TutorialStatus.NowCharacterPhotoQuest:
                {
                    return PlayerEntity.NewDefaultInstance();
                }
                case TutorialStatus.NowCharacterSecondBattle:
                {
                    var playerEntity = PlayerEntity.NewDefaultInstance();
                    // This is the only step that changes PowerStoneHp; other steps keep the
                    // default value.
                    playerEntity.PowerStoneHp = 10;
                    return playerEntity;
                }
                case TutorialStatus.NowCharacterBossBattle:
                {
                    var playerEntity = PlayerEntity.NewDefaultInstance();
                    // At the boss step the player holds TutorialPlayerItemId_30 instead of the
                    // Gohan item.
                    playerEntity.ItemIds = new HashSet<string>
                    {
                        TutorialPlayerItemId_30,
                    };
                    return playerEntity;
                }
                case TutorialStatus.None:
                case TutorialStatus.Finish:
                default:
                {
                    // Gacha, FirstBattle and PhotoQuest also return this same default from their
                    // own branches above.
                    return PlayerEntity.NewDefaultInstance();
                }
            }
        }

        /// <summary>
        /// <see cref="List{T}"/>型の <see cref="ItemEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>来店客が連れてきたキャラクターが保持するアイテムたち</returns>
        [NotNull]
        public static List<ItemEntity> GetItemEntities()
        {
            if (Instance._itemEntities == null)
            {
                var loadedInstance = CreateItemEntities();
                // Same publish-once step as in GetRoomEntity.
                Interlocked.CompareExchange(ref Instance._itemEntities, loadedInstance, null);
            }

            return Instance._itemEntities;
        }

        /// <summary>
        /// <see cref="List{T}"/>型の <see cref="ItemEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="List{T}"/>型の <see cref="ItemEntity"/> のインスタンス。</returns>
        [NotNull]
        private static List<ItemEntity> CreateItemEntities()
        {
            // The item list does not depend on the tutorial status. It always contains all three
            // items, whether or not the current step references them.
            var itemEntities = new List<ItemEntity>();
            
            // The id suffix matches the constructor argument (1 here, 30 below). The id is what
            // the player and character item sets look up.
            var playerItemEntity1 = new ItemEntity(1)
            {
                Id = TutorialPlayerItemId_1,
            };
            itemEntities.Add(playerItemEntity1);
            
            var playerItemEntity2 = new ItemEntity(30)
            {
                Id = TutorialPlayerItemId_30,
            };
            itemEntities.Add(playerItemEntity2);
            
            // The character item uses the same constructor argument as the first player item but a
            // different id, so the two stay separate entries.
            var characterItemEntity1 = new ItemEntity(1)
            {
                Id = TutorialCharacterItemId_1,
            };
            itemEntities.Add(characterItemEntity1);
            
            return itemEntities;
        }

        /// <summary>
        /// <see cref="CharacterEntity"/> のインスタンスを取得する。<br/>
        /// もし、ロード済みのインスタンスが存在しない場合は、デフォルト値で新規でインスタンスを作って返します。
        /// </summary>
        /// <returns>最初のキャラクターのエンティティ</returns>
        [NotNull]
        public static CharacterEntity GetInitialCharacterEntity()
        {
            if (Instance._characterEntity == null)
            {
                var loadedInstance = CreateInitialCharacterEntity();
                // Same publish-once step as in GetRoomEntity.
                Interlocked.CompareExchange(ref Instance._characterEntity, loadedInstance, null);
            }

            return Instance._characterEntity;
        }

        /// <summary>
        /// <see cref="CharacterEntity"/> のインスタンスを新規作成する。
        /// </summary>
        /// <returns>新規で作成した、デフォルト値の <see cref="CharacterEntity"/> のインスタンス。</returns>
        [NotNull]
        private static CharacterEntity CreateInitialCharacterEntity()
        {
            // This caches the loaded initial character as is; the character list entries are built
            // separately from its type value.
            return CharacterModel.LoadInitialCharacter();
        }
    }
}

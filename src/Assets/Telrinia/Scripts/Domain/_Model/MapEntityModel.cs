/*
 * Owns the single map record: the active map type, the characters on the map, the enemies present
 * and the drop items lying on it. Enemy and drop-item additions are announced through Subjects,
 * and drop items are also forwarded to MapModel.AddDropItemEvent. Enemy behaviour is left to the
 * per-enemy models fetched from EntityModelRepository. Boss type and boss HP sit in
 * BehaviorSubjects so enemy models can restore and mirror boss HP, and boss HP is written back to
 * the record except while ReSetUpEntity swaps records. Position helpers pick free spots by random
 * draws or by a nearest search, and InitializeForMapChanged resets enemies, drops, the boss meter
 * and characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Telrinia
{
    public class MapEntityModel
    {
        public readonly Subject<EnemyEntity> AddEnemyRxProperty = new Subject<EnemyEntity>();

        public readonly Subject<DropItemEntity> AddDropItemEvent = new Subject<DropItemEntity>();

        MapEntity _mapEntity;

        public readonly BehaviorSubject<int> BossTypeRxProperty;
        public readonly BehaviorSubject<float> BossHpRxProperty;

        private MapEntityModel()
        {
            _mapEntity = EntityRepository.Instance.GetMapEntity();
            var mapType = MapType.GetMapType(_mapEntity.MapTypeValue);

            BossTypeRxProperty = new BehaviorSubject<int>(mapType.BossType);
            BossHpRxProperty = new BehaviorSubject<float>(_mapEntity.BossHp);
            // Both filters skip work while ReSetUpEntity runs: the new boss HP is not written into
            // the old record, and no drop-item event is forwarded.
            BossHpRxProperty.Where(x => !_blockEntityRxUpdate).Subscribe(f => _mapEntity.BossHp = f);
            AddDropItemEvent.Where(x => !_blockEntityRxUpdate).Subscribe(f => MapModel.AddDropItemEvent.OnNext(f));
        }

        bool _blockEntityRxUpdate;

        /// <summary>
        /// The subjects are updated before the record is swapped, with the flag set, so the old
        /// record keeps its boss HP.
        /// </summary>
        public void ReSetUpEntity(MapEntity mapEntity)
        {
            _blockEntityRxUpdate = true;
            var mapType = MapType.GetMapType(mapEntity.MapTypeValue);
            BossTypeRxProperty.OnNext(mapType.BossType);
            BossHpRxProperty.OnNext(mapEntity.BossHp);
            _mapEntity = mapEntity;
            _blockEntityRxUpdate = false;
        }

        public MapEntity GetEntity()
        {
            return _mapEntity;
        }

        public MapType GetMapType()
        {
            return MapType.GetMapType(_mapEntity.MapTypeValue);
        }

        /// <summary>
        /// Ids with no matching character are dropped by IgnoreNull, so the result can be shorter
        /// than CharacterIds.
        /// </summary>
        public List<CharacterEntity> GetCharacters()
        {
            return _mapEntity.CharacterIds
                .Select(CharacterModel.FindWithId)
                .IgnoreNull()
                .ToList();
        }

        [NotNull]
        public HashSet<string> GetCharacterEntityIds()
        {
            return _mapEntity.CharacterIds;
        }


        /// <summary>
        /// A second enemy of the map's boss type is refused. When the enemy count has reached
        /// AppearanceMax, the first non-boss enemy is asked to escape. The newcomer enters only if
        /// that escape succeeds, which needs the enemy to be idle and no tutorial running, and the
        /// escape is then logged.
        /// </summary>
        public bool AddEnemy(EnemyEntity entity)
        {
            if (GetMapType().BossType == entity.EnemyTypeValue &&
                _mapEntity.Enemies.Any(x => x.EnemyTypeValue == entity.EnemyTypeValue))
            {
                Debug.Log("exists boss!" + _mapEntity.Enemies.Count);
                return false;
            }

            var canHere = true;
            if (_mapEntity.Enemies.Count >= GetMapType().AppearanceMax)
            {
                canHere = false;
                var firstEnemy = _mapEntity.Enemies.First(x => x.EnemyTypeValue != GetMapType().BossType);
                if (EntityModelRepository.GetEnemyEntityModel(firstEnemy).Escape())
                {
                    canHere = true;
                    EntityModelRepository.GetLogEntityModel().AddEscapedCount();
                }
            }

            if (canHere)
            {
                _mapEntity.Enemies.Add(entity);
                var newInstance = EntityModelRepository.GetEnemyEntityModel(entity);
                AddEnemyRxProperty.OnNext(entity);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Returns true whether or not the id was already present; the set keeps a single copy.
        /// </summary>
        public bool AddCharacter(string characterId)
        {
            if (_mapEntity.CharacterIds.Contains(characterId))
            {
                return true;
            }

            _mapEntity.CharacterIds.Add(characterId);
            return true;
        }
        
        /// <summary>
        /// キャラクターをリムーブ リストになかったら何もしない
        /// </summary>
        /// <returns>削除成功したらtrue</returns>
        /// <param name="characterId"></param>
        public bool RemoveCharacter([NotNull] string characterId)
        {
            return _mapEntity.CharacterIds.Remove(characterId);
        }

        /// <summary>
        /// Returns a new list on each call, so callers may change it without touching the record's
        /// list. The entities inside are shared.
        /// </summary>
        public List<EnemyEntity> GetEnemies()
        {
            return _mapEntity.Enemies.ToList();
        }

        public static int DropItemLimit = 50;

        /// <summary>
        /// At DropItemLimit or more, the drop is ignored and no event fires. For example, a kill on
        /// a map already holding 50 drops leaves nothing.
        /// </summary>
        public void AddDropItem(DropItemEntity entity)
        {
            if (_mapEntity.DropItems.Count >= DropItemLimit)
            {
                return;
            }
            _mapEntity.DropItems.Add(entity);
            AddDropItemEvent.OnNext(entity);
        }

        public void RemoveDropItem(string dropItemId)
        {
            _mapEntity.DropItems.RemoveAll(x => x.Id == dropItemId);
        }

        public List<DropItemEntityModel> GetDropItems()
        {
            return _mapEntity.DropItems
                .Select(x => new DropItemEntityModel(x))
                .ToList();
        }

        /// <summary>
        /// Returns null when no enemy stands at that index. If several enemies share the index, the
        /// first in the list wins.
        /// </summary>
        public EnemyEntityModel GetEnemyModel(int mapPositionIndex)
        {
            var enemy = _mapEntity.Enemies
                .FirstOrDefault(x => x.MapPositionIndex == mapPositionIndex);
            if (enemy == null)
            {
                return null;
            }

            return EntityModelRepository.GetEnemyEntityModel(enemy);
        }

        [CanBeNull]
        public EnemyEntityModel GetAttackingEnemyModel(CharacterEntityModel characterModel)
        {
            // Returns null when the character has no target id or that enemy is no longer on the
            // map.
            var enemyId = characterModel.AttackingEnemyId;

            if (!String.IsNullOrEmpty(enemyId))
            {
                var enemy = _mapEntity.Enemies.FirstOrDefault(x => x.Id == enemyId);
                if (enemy != null)
                {
                    return EntityModelRepository.GetEnemyEntityModel(enemy);
                }
            }

            return null;
        }

        /// <summary>
        /// Only characters that can attack are counted. If there are no more of them than
        /// requested, all their positions are returned. Otherwise ten random draws are made and
        /// repeats are skipped, so the list can come back short: asking for 3 of 5 may give 2 if
        /// the draws keep repeating.
        /// </summary>
        public List<int> GetRandomCharacterPositions(int positionCount)
        {
            var positions = new List<int>();
            var characters = GetCharacters()
                .Where(x => EntityModelRepository.GetCharacterEntityModel(x).CanAttackEnemy())
                .ToList();//戦闘出来るキャラクターだけ

            if (characters.Count == 0) return positions;

            if (characters.Count <= positionCount)
            {
                characters.ForEach(a => positions.Add(a.MapPositionIndex));
                return positions;
            }

            for (int i = 0; i < 10; i++) // 10 回検索する 無限ループ防止の10回
            {
                var index = characters[Random.Range(0, characters.Count)].MapPositionIndex;
                if (!positions.Contains(index))
                {
                    positions.Add(index);
                }

                if (positions.Count == positionCount)
                {
                    break;
                }
            }

            return positions;
        }

        //ポジションが空いている物 くじ方式  100回試行 エネミーがいなかったら空いている場所 戻す
        public MapPosition GetRandomEmptyPosition()
        {
            // A spot counts as taken if any enemy or character stands on it. The count rises after
            // each miss and the loop stops once it passes 100, so up to 101 draws are made before
            // asserting and falling back to GetPostionOrDefaultAt(1).
            var count = 0;
            while (true)
            {
                var pos = GetMapType().GetRandomPosition();
                var noEnemy = _mapEntity.Enemies.All(x => x.MapPositionIndex != pos.index);
                var noCharacter = GetCharacters().All(x => x.MapPositionIndex != pos.index);
                if (noEnemy && noCharacter)
                {
                    return pos;
                }

                count++;
                if (count > 100)
                {
                    break;
                }
            }

            AssertUtils.Failure("cant get enmpty position " + _mapEntity.Enemies.Count + "," + GetCharacters().Count);
            return GetMapType().GetPostionOrDefaultAt(1);
        }

        /// <summary>
        /// Only other characters' spots are excluded, not enemies'. The caller's current index is
        /// left free, so the character may keep its place.
        /// </summary>
        public MapPosition GetNearEmptyPositionForCharacrer(float x, float y, int nowIndex)
        {
            var count = 0;
            var occupiedPositions = new List<int>();
            occupiedPositions.AddRange(GetCharacters()
                .Select(chara => chara.MapPositionIndex)
                .Where(index => index != nowIndex) //自分はカウントしない
                .ToList()
            );

            //条件を満たすポジションを探す
            return GetMapType().GetNearPositionWithoutTargetPositions(x, y, occupiedPositions);
        }


        public bool IsEmptyPosition(int mapPositionIndex)
        {
            var noEnemy = _mapEntity.Enemies.All(x => x.MapPositionIndex != mapPositionIndex);
            var noCharacter = GetCharacters().All(x => x.MapPositionIndex != mapPositionIndex);
            if (noEnemy && noCharacter)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refills boss HP from the boss type's master MaxHp. The subject's subscription then saves
        /// it to the record.
        /// </summary>
        public void RecoverBossHP()
        {
            BossHpRxProperty.OnNext(GetMapType().GetBossEnemeyType().MaxHp);
        }

        public bool ExistsBoss()
        {
            return _mapEntity.Enemies.Any(x => x.EnemyTypeValue == GetMapType().BossType);
        }

        /// <summary>
        /// The map type is written first so that RecoverBossHP and the boss type below read the new
        /// map. A fresh boss meter record is handed to both the meter model and EntityRepository so
        /// they refer to the same record. The enemy meter is not reset here.
        /// </summary>
        public void InitializeForMapChanged(MapMasterType mapValue)
        {
            _mapEntity.MapTypeValue = mapValue;
            _mapEntity.DropItems.Clear();
            _mapEntity.Enemies.Clear();
            
            var meterEntity = MapBossMeterEntity.NewInstance(mapValue);
            EntityModelRepository.GetBossMeterEntityModel().ReSetUpEntity(meterEntity);
            EntityRepository.ResetUpMapBossMeterEntity(meterEntity);
            
            RecoverBossHP();
            BossTypeRxProperty.OnNext((int) GetMapType().GetBossEnemeyType().EnemyMasterType);

            foreach (var cEntity in GetCharacters())
            {
                var characterEntityModel = EntityModelRepository.GetCharacterEntityModel(cEntity);
                characterEntityModel.ResetForMapMove();
            }
        }

        /// <summary>
        /// The constructor is private, so this field holds the only instance of the class.
        /// </summary>
        public static readonly MapEntityModel Instance = new MapEntityModel();

        /// <summary>
        /// ドロップアイテムを探してモデルに変換
        /// </summary>
        /// <param name="dropItemEntityId"></param>
        /// <returns></returns>
        [CanBeNull]
        public DropItemEntityModel FindDropItemOrNull(string dropItemEntityId)
        {
            // Returns a new wrapper on each call, or null when no drop has that id.
            var entity = _mapEntity.DropItems.Find(x => x.Id == dropItemEntityId);
            return entity != null ? new DropItemEntityModel(entity) : null;
        }
    }
}

/*
 * Holds the current map's enemy strength level, from 1 to 4, as stored in the map's meter record.
 * AdvanceSeconds counts the record's timer down. When the timer runs out, a new level is rolled
 * for the map type and a fresh random timer is drawn for that level. LevelRxProperty mirrors the
 * level into the record except while ReSetUpEntity swaps records, and GetEnemyUpRatio turns the
 * level into a strength multiplier.
 */
using System;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Telrinia
{
    public class MapEnemyMeterEntityModel
    {
        public static readonly MapEnemyMeterEntityModel Instance = new MapEnemyMeterEntityModel();

        private MapEnemyMeterEntity _mapEnemyMeterEntity;

        MapEnemyMeterEntityModel()
        {
            _mapEnemyMeterEntity =
                MapEnemyMeterEntityStore.LoadEntityWithMapType(EntityModelRepository.GetMapEntityModel().GetEntity()
                    .MapTypeValue);
            
            LevelRxProperty = new BehaviorSubject<int>(_mapEnemyMeterEntity.Level);
            LevelRxProperty
                .Where(_ => !_blockEntityRxUpdate)
                .Subscribe(x => _mapEnemyMeterEntity.Level = x);
        }
        
        
        bool _blockEntityRxUpdate;

        public void ReSetUpEntity(MapEnemyMeterEntity mapEnemyMeterEntity)
        {
            _blockEntityRxUpdate = true;
            LevelRxProperty.OnNext(mapEnemyMeterEntity.Level);
            _mapEnemyMeterEntity = mapEnemyMeterEntity;
            _blockEntityRxUpdate = false;
        }

        public BehaviorSubject<int> LevelRxProperty { get; set; }

        public MapEnemyMeterEntity GetEntity()
        {
            return _mapEnemyMeterEntity;
        }

        public void AdvanceSeconds(float seconds, MapMasterType mapType)
        {
            _mapEnemyMeterEntity.Seconds -= seconds;

            // Leftover negative seconds are discarded because the timer is replaced, not topped
            // up, so one long tick rolls only one new level.
            if (_mapEnemyMeterEntity.Seconds <= 0)
            {
                var level = GetLevel(mapType);
                var newSeconds = CreateNewSeconds(level);
                LevelRxProperty.OnNext(level);
                _mapEnemyMeterEntity.Seconds = newSeconds;
            }
        }

        /// <summary>
        /// Higher levels last a shorter time: level 1 lasts 1 to 12 hours, while level 4 lasts only
        /// 1 to 3. Any other level yields 0, so the next tick rolls again.
        /// </summary>
        private static float CreateNewSeconds(int level)
        {
            var seconds = 0f;
            switch (level)
            {
                case 1:
                    seconds = Random.Range(3600f, 3600f * 12f);
                    break;
                case 2:
                    seconds = Random.Range(3600f, 3600f * 8f);
                    break;
                case 3:
                    seconds = Random.Range(3600f, 3600f * 6f);
                    break;
                case 4:
                    seconds = Random.Range(3600f, 3600f * 3f);
                    break;
            }

            return seconds;
        }

        /// <summary>
        /// Room, Park and Spa always give level 1, and SuperMarket always gives 3. Other maps roll
        /// one number: up to 0.05 gives 4 (5%), up to 0.15 gives 3 (10%), up to 0.6 gives 2 (45%),
        /// and the rest give 1 (40%).
        /// </summary>
        private static int GetLevel(MapMasterType mapType)
        {
            if (mapType == MapMasterType.Room || mapType == MapMasterType.Park || mapType == MapMasterType.Spa)
            {
                return 1;
            }

            if (mapType == MapMasterType.SuperMarket)
            {
                return 3;
            }

            var rand = Random.Range(0f, 1f);
            if (rand <= 0.05f)
            {
                return 4;
            }

            if (rand <= 0.15f)
            {
                return 3;
            }

            if (rand <= 0.6f)
            {
                return 2;
            }

            return 1;
        }


        /// <summary>
        /// Gives the percent above base strength; for example, level 2 gives (1.25 - 1) * 100 = 25.
        /// </summary>
        public int GetViewPercent()
        {
            return (int) ((GetEnemyUpRatio() - 1) * 100);
        }


        /// <summary>
        /// 敵の強さ上昇率
        /// </summary>
        /// <returns></returns>
        public float GetEnemyUpRatio()
        {
            // Levels outside 1 to 4 fall back to the base ratio of 1.
            switch (_mapEnemyMeterEntity.Level)
            {
                case 1:
                    return 1f;
                case 2:
                    return 1.25f;
                case 3:
                    return 1.5f;
                case 4:
                    return 2f;
            }

            return 1f;
        }
    }
}

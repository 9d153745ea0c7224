/*
 * Tracks the current map's boss meter. The meter is a count that grows with elapsed time and
 * kills, is halved on game over and cleared on reset, and is read as a ratio of the record's
 * CountMax. The count lives in CountRxProperty, and a subscription copies each value into the
 * stored record unless a record swap is in progress. The constructor takes the record for the map
 * type currently held by the map model.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Telrinia
{
    public class MapBossMeterEntityModel
    {
        public static readonly MapBossMeterEntityModel Instance = new MapBossMeterEntityModel();

        MapBossMeterEntity _mapBossMeterEntity;

        MapBossMeterEntityModel()
        {
            var mapBossMeterEntity =
                MapBossMeterEntityStore.LoadEntityWithMapType(EntityModelRepository.GetMapEntityModel().GetEntity()
                    .MapTypeValue);
            _mapBossMeterEntity = mapBossMeterEntity;

            CountRxProperty = new BehaviorSubject<float>(mapBossMeterEntity.Count);
            CountRxProperty
                .Where(x => !_blockEntityRxUpdate)
                .Subscribe(x => _mapBossMeterEntity.Count = x);
        }
        
        bool _blockEntityRxUpdate;

        /// <summary>
        /// The flag stops the new count from being written into the outgoing record. The record is
        /// swapped only after the subject holds the new value.
        /// </summary>
        public void ReSetUpEntity(MapBossMeterEntity mapBossMeterEntity)
        {
            _blockEntityRxUpdate = true;
            CountRxProperty.OnNext(mapBossMeterEntity.Count);
            _mapBossMeterEntity = mapBossMeterEntity;
            _blockEntityRxUpdate = false;
        }

        public BehaviorSubject<float> CountRxProperty { get; set; }

        float CountMax => _mapBossMeterEntity.CountMax;

        /// <summary>
        /// 時間経過
        /// </summary>
        /// <param name="seconds"></param>
        public void AdvanceSeconds(float seconds)
        {
            // Time alone fills 40% of CountMax over 18 hours. For example, CountMax 100 and 3600
            // seconds adds 100 * 0.4 / 64800 * 3600 ≈ 2.22.
            var add = CountMax * 0.4f / (18* 3600) * seconds;
            CountRxProperty.OnNext(CountRxProperty.Value + add);
        }

        public void KilledEnemy()
        {
            CountRxProperty.OnNext(CountRxProperty.Value + 1f);
        }

        public bool IsMax()
        {
            return GetPercent() >= 1f;
        }

        /// <summary>
        /// Only this ratio is capped, not the count itself, so IsMax stays true once the count
        /// reaches CountMax.
        /// </summary>
        public float GetPercent()
        {
            return Mathf.Min(1, CountRxProperty.Value / CountMax);
        }


        public void GameOver()
        {
            CountRxProperty.OnNext(CountRxProperty.Value / 2f);
        }

        public void Reset()
        {
            CountRxProperty.OnNext(0);
        }
    }
}

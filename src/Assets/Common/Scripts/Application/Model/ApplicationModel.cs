/*
 * Holds app-wide state and helpers. These are the thread captured when the type initialises, a
 * midnight flag derived from the clock, observables over the room entity's state, and the rebuild
 * of the cached entity models. ReConfigureMidnightStatus refreshes the flag that ShouldMidnight
 * reads. ReConfigureEntities resets the repositories, clears the model cache and re-seeds each
 * model from the repository entities. NeedsReloadEntities is a one-shot switch that makes the next
 * ReConfigureEntities also reset EntityRepository.
 */
using System;
using System.Linq;
using System.Threading;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class ApplicationModel
    {
        public static readonly ApplicationModel Instance = new ApplicationModel();
        /// <summary>
        /// Captured when the static fields initialise, so it is the main thread only if the type is
        /// first used from the main thread.
        /// </summary>
        public static readonly Thread MainThread = Thread.CurrentThread;

        /// <summary>
        /// Changes only through ReConfigureMidnightStatus, so ShouldMidnight does not follow the
        /// clock between calls.
        /// </summary>
        private bool _shouldMidnight;

        // [reConfigureMidnightStatus]
        private const int MidnightBeginHour = 1;
        /// <summary>
        /// The window is half-open from 1 to 6: 05:59 is inside, 06:00 and 00:59 are outside.
        /// </summary>
        private const int MidnightEndHour = 6;

        /// <summary>
        /// Cleared by ReConfigureEntities after it resets EntityRepository.
        /// </summary>
        public bool NeedsReloadEntities;

        private ApplicationModel()
        {
        }

        public static bool IsMainThread()
        {
            return Thread.CurrentThread == MainThread;
        }

        public static IObservable<bool> IsMidnightBehaviorObservable
        {
            get
            {
                return EntityModelRepository.GetRoomEntityModel().StateRxProperty.ObserveOnMainThread()
                    .Select(x => x == RoomEntityState.MIDNIGHT);
            }
        }

        public static bool ShouldMidnight()
        {
            // Being in the tutorial overrides the midnight flag.
            return !TutorialModel.IsInTutorial() && Instance._shouldMidnight;
        }

        public static void ReConfigureMidnightStatus()
        {
            Instance._shouldMidnight = IsInMidnight(DateTimeUtils.Now());
        }

        public static bool IsInMidnight(DateTime dateTime)
        {
            return dateTime.Hour >= MidnightBeginHour && dateTime.Hour < MidnightEndHour;
        }

        public static IObservable<bool> IsGameLoadingBehaviorObservable
        {
            get
            {
                return EntityModelRepository.GetRoomEntityModel().StateRxProperty.ObserveOnMainThread()
                    .Select(x =>
                        x == RoomEntityState.LOADING
                    );
            }
        }

        public static bool IsGameLoading()
        {
            return EntityModelRepository.GetRoomEntityModel().StateRxProperty.Value == RoomEntityState.LOADING;
        }

        // ゲームオーバーをイベントとして扱い見れる Behavior
        public static IObservable<Unit> IsGameOverBehaviorObservable()
        {
            // DistinctUntilChanged runs before the mapping, so repeated GAMEOVER values yield one
            // Unit per entry into that state.
            return EntityModelRepository.GetRoomEntityModel()
                .StateRxProperty.ObserveOnMainThread()
                .DistinctUntilChanged()
                .Select(x =>
                    x == RoomEntityState.GAMEOVER
                ).Where(isGameOver => isGameOver)
                .Select(_ => Unit.Default);
        }
        /// <summary>
        /// プレイヤーデータデータをモデル層に登録する
        /// </summary>
        public static void ReConfigureEntities(bool isTutorial = false)
        {
            // The tutorial repository is reset on every call, the main repository only when
            // flagged.
            TutorialEntityRepository.Instance.ResetEntities();

            if (Instance.NeedsReloadEntities)
            {
                EntityRepository.Instance.ResetEntities();
                Instance.NeedsReloadEntities = false;
            }

            // NOTE:2020/05/22:リセットデータの作成がModelに対して行われているので、ここでModelCacheを作り直さないといけない(ほんとは作り直されるように仕組みを変えたい)
            EntityModelRepository.ClearCachedModels();
            // Created after the cache is cleared, so the player core model is re-seeded from this
            // fresh writer.
            var newPlayerCoreEntityWriter =
                PlayerCoreEntityAccessor.NewWriter(EntityRepository.Instance.GetPlayerCoreEntity());

            var itemEntityList = EntityRepository.Instance.GetItemEntityList();
            var roomEntity = EntityRepository.Instance.GetRoomEntity();
            var mapEntity = EntityRepository.Instance.GetMapEntity();
            // The meters are looked up by the current map type, so the map entity must be read
            // first.
            var bossMeterEntity = EntityRepository.Instance.GetMapBossMeterEntity(mapEntity.MapTypeValue);
            var enemyMeterEntity = EntityRepository.Instance.GetMapEnemyMeterEntity(mapEntity.MapTypeValue);

            var playerEntity = EntityRepository.Instance.GetPlayerEntity();
            var logEntity = EntityRepository.Instance.GetLogEntity();
            var characterEntityList = EntityRepository.Instance.GetCharacterEntityList();

            if (!isTutorial)
            {
                // Item entities held by no character and not by the player are given to the
                // player. With entities {1,2,3}, a character holding {1} and the player {2}, item
                // 3 is added.
                var haveItemIds = characterEntityList
                    .SelectMany(x => x.ItemIds)
                    .Concat(playerEntity.ItemIds);
                var haveEntityItemIds = itemEntityList.Select(x => x.Id).ToList();

                var needAdded = haveEntityItemIds.Except(haveItemIds);

                playerEntity.ItemIds.UnionWith(needAdded);

                // チュートリアル後 アイテム削除破棄
                var needsRemove = newPlayerCoreEntityWriter.GetItemMapShallowCopied().Keys.Except(haveEntityItemIds);
                needsRemove.ForEach((i, itemEntityId) => { newPlayerCoreEntityWriter.RemoveItemWithItemEntityId(itemEntityId, true); });
            }

            // Re-seeds each cached model from the entities read above.
            EntityModelRepository.GetPlayerCoreEntityModel().ReSetUpEntity(newPlayerCoreEntityWriter);
            EntityModelRepository.GetRoomEntityModel().ReSetUpEntity(roomEntity);
            EntityModelRepository.GetMapEntityModel().ReSetUpEntity(mapEntity);
            EntityModelRepository.GetBossMeterEntityModel().ReSetUpEntity(bossMeterEntity);
            EntityModelRepository.GetEnemyMeterEntityModel().ReSetUpEntity(enemyMeterEntity);
            EntityModelRepository.GetPlayerEntityModel().ReSetUpEntity(playerEntity);

            EntityModelRepository.GetLogEntityModel().ReSetUpEntity(logEntity);
        }
    }
}

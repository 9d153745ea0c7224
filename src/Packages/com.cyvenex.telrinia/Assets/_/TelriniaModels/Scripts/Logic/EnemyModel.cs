/*
 * Loads enemy assets as single-value observables and acts as a shared hub for enemy change
 * notifications. Each asset load runs as a UniRx coroutine that emits one result, which may be
 * null, and then completes. Other code pushes EnemyEntity values into the public subjects. The
 * Get...BehaviorObservableOf methods merge an entity model's current value with later pushes that
 * match its id.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class EnemyModel
    {
        /// <summary>
        /// Created eagerly, and the constructor is private, so every static accessor shares this
        /// one set of subjects.
        /// </summary>
        public static readonly EnemyModel Instance = new EnemyModel();

        private readonly Subject<EnemyEntity> _hpChangedEvent = new Subject<EnemyEntity>();
        private readonly Subject<EnemyEntity> _stateChangedEvent = new Subject<EnemyEntity>();
        private readonly Subject<EnemyEntity> _mapPositionIndexChangedEvent = new Subject<EnemyEntity>();
        private readonly Subject<Unit> _enemyCountChangedEvent = new Subject<Unit>();

        private EnemyModel()
        {
        }

        public static IObservable<GameObject> GetEnemyPrefabObservable()
        {
            // FromCoroutine starts a new load for each subscription.
            return Observable.FromCoroutine<GameObject>(LoadEnemyPrefab);
        }

        private static IEnumerator LoadEnemyPrefab(IObserver<GameObject> observer)
        {
            var req = TelriniaCommonsAssetsLoader.LoadAsyncEnemyPrefab();
            yield return req;
            // The as cast yields null if the loaded asset is not a GameObject.
            observer.OnNext(req.asset as GameObject);
            observer.OnCompleted();
        }

        public static IObservable<Sprite> GetEnemySpriteObservable(EnemyMasterData enemyType)
        {
            return Observable.FromCoroutine<Sprite>(observer => LoadEnemySprite(enemyType, observer));
        }

        private static IEnumerator LoadEnemySprite(EnemyMasterData enemyType, IObserver<Sprite> observer)
        {
            // A null enemy type still emits one null value and completes, so subscribers waiting
            // for one result are not left hanging.
            if (enemyType == null)
            {
                observer.OnNext(default);
                observer.OnCompleted();
                yield break;
            }

            var req = TelriniaCommonsAssetsLoader.LoadAsyncEnemySprites(enemyType.Value);
            yield return req;
            var assets = req.allAssets;

            // Picks the asset whose name equals the enemy's sprite value as text. Array.Find
            // returns null when nothing matches, and that null is what gets emitted.
            var asset = Array.Find(assets,
                item => item.name ==
                        EnemyMasterTypeMethods.GetSpriteValue((EnemyMasterType)enemyType.Value).ToString());

            observer.OnNext(asset as Sprite);
            observer.OnCompleted();
        }

        /// <summary>
        /// These are exposed as Subject, not IObservable, so any caller can both push and
        /// subscribe.
        /// </summary>
        public static Subject<EnemyEntity> HpChangedEvent => Instance._hpChangedEvent;
        public static Subject<EnemyEntity> StateChangedEvent => Instance._stateChangedEvent;
        public static Subject<EnemyEntity> MapPositionIndexChangedEvent => Instance._mapPositionIndexChangedEvent;

        public static Subject<Unit> EnemyCountChangedEvent => Instance._enemyCountChangedEvent;

        public static IObservable<float> GetHpBehaviorObservableOf(EnemyEntityModel entityModel)
        {
            var entityId = entityModel.GetId();

            // Observable.Return captures Hp at the time this method is called, not at
            // subscription. Later pushes count only when their Id equals this model's id.
            return Observable.Merge(
                Observable.Return(entityModel.Hp),
                HpChangedEvent
                    .Where(x => x.Id == entityId)
                    .Select(x => x.Hp)
            );
        }

        public static IObservable<EnemyEntityState> GetStateBehaviorObservableOf(EnemyEntityModel entityModel)
        {
            var entityId = entityModel.GetId();

            return Observable.Merge(
                Observable.Return(entityModel.State),
                StateChangedEvent
                    .Where(x => x.Id == entityId)
                    .Select(x => x.State)
            );
        }

        public static IObservable<int> GetMapPositionIndexBehaviorObservableOf(EnemyEntityModel entityModel)
        {
            var entityId = entityModel.GetId();

            return Observable.Merge(
                Observable.Return(entityModel.MapPositionIndex),
                MapPositionIndexChangedEvent
                    .Where(x => x.Id == entityId)
                    .Select(x => x.MapPositionIndex)
            );
        }

        /// <summary>
        /// Returns the same subject as EnemyCountChangedEvent.
        /// </summary>
        public static Subject<Unit> GetEnemyCountChangedEvent()
        {
            return Instance._enemyCountChangedEvent;
        }
    }
}

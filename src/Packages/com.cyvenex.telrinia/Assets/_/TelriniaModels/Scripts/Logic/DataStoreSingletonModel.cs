/*
 * Collects save requests and writes game state through EntityRepository from one persistent
 * MonoBehaviour. Changes to the boss meter, enemy meter, gacha points, money and dropped items
 * raise ordinary requests, which pass through a 10-second throttle before SaveAll runs. Quitting
 * or pausing the app raises forced requests, which rebuild the throttle pipeline to drop any
 * pending save and then save at once. Requests from other threads are sent to the main thread
 * first. Partial player-core saves use their own subject and skip the throttle.
 */
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class DataStoreSingletonModel : MonoBehaviour
    {
        /// <summary>
        /// The instance is cached after the first lookup. Unity's overloaded null check also treats
        /// a destroyed component as null, so a destroyed instance is looked up or created again.
        /// </summary>
        private static DataStoreSingletonModel _instance;

        /// <summary>
        /// Each value pushed here is passed straight to EntityRepository.SavePlayerCoreEntity, with
        /// no throttle.
        /// </summary>
        private readonly Subject<PlayerCoreEntityStoreContentKindOptions> _playerCoreEntitySaveRequestSubject =
            new Subject<PlayerCoreEntityStoreContentKindOptions>();

        /// <summary>
        /// Not readonly, because ReconfigureSaveAllRequestThrottleLastHook swaps in a new subject
        /// and a new disposable each time it runs.
        /// </summary>
        private Subject<Unit> _saveAllRequestSubject = new Subject<Unit>();
        private CompositeDisposable _saveAllRequestDisposable = new CompositeDisposable();

        public static DataStoreSingletonModel Instance()
        {
            if (_instance == null)
            {
                _instance = (DataStoreSingletonModel)FindObjectOfType(typeof(DataStoreSingletonModel));

                if (_instance == null)
                {
                    _instance = new GameObject(nameof(DataStoreSingletonModel))
                        .AddComponent<DataStoreSingletonModel>();
                    // The created object survives scene loads. Awake also does this for instances
                    // placed in a scene.
                    DontDestroyOnLoad(_instance);
                }
            }

            return _instance;
        }

        private void Awake()
        {
            DontDestroyOnLoad(this);
        }

        private void Start()
        {
            ApplicationEventsController.OnApplicationQuitEvent
                .Subscribe(_ => { SaveAllRequest(true); })
                .AddTo(gameObject);

            ApplicationEventsController.OnApplicationPauseEvent
                .Subscribe(pauseStatus =>
                {
                    // Saves only when pauseStatus is true, that is when the app is pausing;
                    // resuming does not save.
                    if (pauseStatus) SaveAllRequest(true);
                })
                .AddTo(gameObject);

            _playerCoreEntitySaveRequestSubject
                .Subscribe(EntityRepository.SavePlayerCoreEntity)
                .AddTo(gameObject);

            // Until this runs, the subject created by the field initializer has no subscriber, so
            // ordinary save requests raised earlier do nothing.
            ReconfigureSaveAllRequestThrottleLastHook();

            // All five change signals are reduced to Unit and merged, so a change to any of them
            // raises one ordinary, throttled save request.
            EntityModelRepository.GetBossMeterEntityModel().CountRxProperty
                .Select(_ => Unit.Default)
                .Merge(
                    EntityModelRepository.GetEnemyMeterEntityModel().LevelRxProperty
                        .Select(_ => Unit.Default)
                )
                .Merge(
                    EntityModelRepository.GetPlayerEntityModel().GachaPointRxProperty
                        .Select(_ => Unit.Default)
                )
                .Merge(
                    EntityModelRepository.GetPlayerEntityModel().GodMoneyRxProperty
                        .Select(_ => Unit.Default)
                )
                .Merge(
                    EntityModelRepository.GetMapEntityModel().AddDropItemEvent
                        .Select(_ => Unit.Default)
                )
                .Subscribe(_ => { SaveAllRequest(); });
        }

        private void ReconfigureSaveAllRequestThrottleLastHook()
        {
            // Disposing the old subscription drops a save still waiting in the throttle window, so
            // a forced save is not followed by a second, delayed one.
            _saveAllRequestDisposable.Dispose();

            _saveAllRequestDisposable = new CompositeDisposable();
            _saveAllRequestSubject = new Subject<Unit>();
            // Throttle waits for 10 seconds with no new request. Requests at t=0, 4 and 8 s give
            // one SaveAll at about t=18 s. ObserveOnMainThread brings the timer callback back to
            // Unity's main thread before saving.
            _saveAllRequestSubject
                .Throttle(System.TimeSpan.FromSeconds(10))
                .ObserveOnMainThread()
                .Subscribe(_ => { SaveAll(); })
                .AddTo(gameObject)
                .AddTo(_saveAllRequestDisposable);
        }

        /// <summary>
        /// forceSave rebuilds the pipeline and saves synchronously; otherwise the request only
        /// feeds the throttle.
        /// </summary>
        private void _saveAllRequestOnMainThread(bool forceSave = false)
        {
            if (forceSave)
            {
                Instance().ReconfigureSaveAllRequestThrottleLastHook();
                SaveAll();
            }
            else
            {
                Instance()._saveAllRequestSubject.OnNext(Unit.Default);
            }
        }

        public static void SaveAllRequest(bool forceSave = false)
        {
            // Requests raised off the main thread are scheduled on Scheduler.MainThread, so both
            // the save path and the subject are only used from the main thread.
            if (ApplicationModel.IsMainThread())
            {
                Instance()._saveAllRequestOnMainThread(forceSave);
            }
            else
            {
                Observable.Start(() => { Instance()._saveAllRequestOnMainThread(forceSave); },
                    Scheduler.MainThread).Subscribe();
            }
        }

        public static void
            SaveRequestOfPlayerCoreEntity(PlayerCoreEntityStoreContentKindOptions contentKindOptions)
        {
            Instance()._playerCoreEntitySaveRequestSubject.OnNext(contentKindOptions);
        }

        /// <summary>
        /// Saves every store in a fixed order, including the player core with the All option.
        /// </summary>
        private void SaveAll()
        {
            EntityRepository.SaveMapEntity();
            EntityRepository.SavePlayerEntity();
            EntityRepository.SaveCharacterEntityList();
            EntityRepository.SaveItemEntityList();
            EntityRepository.SavePlayerCoreEntity(PlayerCoreEntityStoreContentKindOptions.All);
            EntityRepository.SaveMapBossMeterEntity();
            EntityRepository.SaveMapEnemyMeterEntity();
            EntityRepository.SaveLogEntity();
        }
    }
}

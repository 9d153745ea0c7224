/*
 * Runs the room scene's load cycle: a published hook starts a coroutine that reconfigures state,
 * replays the room's elapsed time step by step through a data event, then destroys and re-creates
 * character, enemy and drop-item objects from the map entities. Subscriptions made during a load
 * go into a shared disposable bag that is replaced at each reset, so the previous load's tutorial
 * hooks and drop-item listener end. In the tutorial the replay is a fixed short sequence instead
 * of the room's own data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Telrinia {
    public class RoomSceneGameModel {
        public static RoomSceneGameModel Instance = new RoomSceneGameModel();
        // RoomScene読込時に、部屋 → Character, Enemy, DropItem, etc の Instanciate を呼出
        Subject<Unit> _doAdvanceTimeHookEvent = new Subject<Unit>();
        // 進行時間の変化をトリガーに サブスクライブ や 状態進行を実施
        Subject<RoomEntityModelAdvanceTimeData> _onChangedAdvanceTimeDataEvent = new Subject<RoomEntityModelAdvanceTimeData>();

        private CompositeDisposable _disposableBag = new CompositeDisposable();
        private IDisposable _midnightDisposable = Disposable.Empty;

        /// <summary>
        /// Hook events are ignored while the game is loading, not queued; otherwise each one
        /// subscribes a new AdvanceTime run, so two hooks in a row can start two runs at once.
        /// </summary>
        RoomSceneGameModel() {
            _doAdvanceTimeHookEvent
                .Where(_ => !ApplicationModel.IsGameLoading())
                .Subscribe(_ => GetAdvanceTimeObservable().Subscribe());
        }

        /// <summary>
        /// Disposing the bag ends every subscription it holds, and a disposed CompositeDisposable
        /// disposes anything added later at once, so a fresh bag is needed before the next load
        /// adds to it.
        /// </summary>
        private static void RenewDisposableBag() {
            Instance._disposableBag.Dispose();
            Instance._disposableBag = new CompositeDisposable();
        }

        public static IObservable<RoomEntityModelAdvanceTimeData> GetOnChangedAdvanceTimeDataEventObservable() {
            return Instance._onChangedAdvanceTimeDataEvent;
        }

        public static void PublishAdvanceTimeHookEvent() {
            Instance._doAdvanceTimeHookEvent.OnNext(Unit.Default);
        }

        static IObservable<Unit> GetAdvanceTimeObservable() {
            return Observable.FromCoroutine(AdvanceTime);
        }

        /// <summary>
        /// Order matters: midnight status, tutorial state and entities are reconfigured before room
        /// loading starts, old objects are cleared before time is replayed, and objects are rebuilt
        /// after the replay and before their order is computed.
        /// </summary>
        static IEnumerator AdvanceTime() {
            // 日付が変わったときにキャラクターのポーズをリセット
            Instance._midnightDisposable.Dispose();
            Instance._midnightDisposable = Observable.Where(ApplicationModel.IsMidnightBehaviorObservable, x => x)
                .Subscribe(x => EntityModelRepository.GetMapEntityModel()
                    .GetCharacters()
                    .Select(EntityModelRepository.GetCharacterEntityModel)
                    .ToList()
                    .ForEach(characterEntityModel => {
                        characterEntityModel.ResetPose();
                    })
                );

            ApplicationModel.ReConfigureMidnightStatus();
            TutorialModel.EnterTutorialProcessOnRoomLoading();
            ApplicationModel.ReConfigureEntities(TutorialModel.IsInTutorial());
            EntityModelRepository.GetRoomEntityModel().StartRoomLoading();
            Debug.Log("Start Loading!");

            // Reload関連を一度discard
            ResetGameObjects();
            
            // Read after EnterTutorialProcessOnRoomLoading, so it reflects any tutorial state that
            // call set.
            bool isTutorial = TutorialModel.IsInTutorial();
            if (! isTutorial) {
                // 部屋の進行を繰り返し実施
                RoomEntityModelAdvanceTimeData advanceTimeData = EntityModelRepository.GetRoomEntityModel().GetAdvanceTimeData();

                // The do-while publishes the current data at least once and waits its WaitSeconds
                // before asking the room entity whether another step remains.
                do {
                    // 進行情報の変更
                    Instance._onChangedAdvanceTimeDataEvent.OnNext(advanceTimeData);
                    Debug.Log("rundata " + advanceTimeData.ExecutedCount + "," + advanceTimeData.RunCount + "," + advanceTimeData.WaitSeconds);

                    yield return new WaitForSeconds(advanceTimeData.WaitSeconds);
                } while (EntityModelRepository.GetRoomEntityModel().AdvanceTime(advanceTimeData));

                // One more publish after the loop so subscribers see the data as of the final
                // check.
                Instance._onChangedAdvanceTimeDataEvent.OnNext(advanceTimeData);

            }else {
                RoomEntityModelAdvanceTimeData advanceTimeData = new RoomEntityModelAdvanceTimeData {
                    Now = DateTimeUtils.Now(),
                    TimeSpan = TimeSpan.FromSeconds(0),
                    RunCount = 0,
                    WaitSeconds = 0.1f,
                    PastSeconds = 0,
                    ExecutedCount = 0,
                    ExecutedMaxCount = 10
                };

                // Publishes, then counts up: with ExecutedMaxCount 10 the loop publishes counts 0
                // through 10, exits when the count reaches 11 after eleven 0.1-second waits, and
                // the next line publishes count 11.
                do {
                    Instance._onChangedAdvanceTimeDataEvent.OnNext(advanceTimeData);
                    advanceTimeData.ExecutedCount++;
                    yield return new WaitForSeconds(advanceTimeData.WaitSeconds);
                } while(advanceTimeData.ExecutedCount <= advanceTimeData.ExecutedMaxCount);

                Instance._onChangedAdvanceTimeDataEvent.OnNext(advanceTimeData);
            }

            // EntityをもとにPrehabからInstanceを生成
            yield return Observable.FromCoroutine(ReloadGameObjects).ToYieldInstruction();

            // 部屋に出現する インスタンスが出揃ったので オブジェクト前後関係を実施
            RoomSceneUtils.CalcAndFittingObjectsOrder();

            EntityModelRepository.GetRoomEntityModel().FinishedAdvanceTime();

            // リアルタイム使用アイテム消費
            var _ = UserItemConsumeStatusSyncSingletonModel.Request();
        }

        /// <summary>
        /// Destroys every object tagged Character, Enemy or DropItem and renews the bag; Unity
        /// finishes Destroy at the end of the frame, so these objects can still be found until
        /// then.
        /// </summary>
        static void ResetGameObjects() {
            Debug.Log("reset game objects!");
            GameObject.FindGameObjectsWithTag("Character").ToList().ForEach(GameObject.Destroy);
            GameObject.FindGameObjectsWithTag("Enemy").ToList().ForEach(GameObject.Destroy);
            GameObject.FindGameObjectsWithTag("DropItem").ToList().ForEach(GameObject.Destroy);

            RenewDisposableBag();
        }

        /// <summary>
        /// Builds scene objects under the parent of the room controller's transform, one per map
        /// character, non-escaped enemy and drop item, then listens for later drop-item additions.
        /// </summary>
        static IEnumerator ReloadGameObjects() {
            Debug.Log("realod game objects!");
            // OnlyCharacterPrefab
            var characterPrefabYield = CharacterModel.GetCharacterPrefabObservable().ToYieldInstruction();
            var enemyPrefabYield = EnemyModel.GetEnemyPrefabObservable().ToYieldInstruction();
            // Both prefab loads start before either wait, so they run at the same time.
            yield return characterPrefabYield;
            yield return enemyPrefabYield;
            GameObject characterPrehab = characterPrefabYield.Result;
            GameObject enemyPrehab = enemyPrefabYield.Result;

            RoomSceneController roomSceneController = RoomSceneController.Find();

            GameObject dropItemPrefab = PrefabFactory.DropItemPrefab;

            EntityModelRepository.GetMapEntityModel().GetCharacters()
                .Select(EntityModelRepository.GetCharacterEntityModel)
                .ToList()
                .ForEach((CharacterEntityModel characterEntityModel) => {
                    RoomSceneCharacterController.Instantiate(characterPrehab, roomSceneController.transform.parent, false, characterEntityModel);
                });

            bool isMidnight = ApplicationModel.ShouldMidnight();
            bool isTutorial = TutorialModel.IsInTutorial();
            // Enemies appear in the tutorial or outside midnight; at midnight outside the tutorial
            // none are created.
            if(isTutorial || !isMidnight) {
                EntityModelRepository.GetMapEntityModel().GetEnemies()
                    .Select(EntityModelRepository.GetEnemyEntityModel)
                    .ToList()
                    .Where((EnemyEntityModel x) => !x.IsEscaped())
                    .ForEach((int cnt, EnemyEntityModel enemyEntityModel) => {
                        RoomSceneEnemyController.Instantiate(enemyPrehab, roomSceneController.transform.parent, false, enemyEntityModel);
                    });
            }

            EntityModelRepository.GetMapEntityModel().GetDropItems()
                .ForEach((DropItemEntityModel dropItemEntityModel) => {
                    RoomSceneDropItemController.Instantiate(dropItemPrefab, roomSceneController.transform.parent, false, dropItemEntityModel);
                });

            if(TutorialModel.IsInTutorial()) {
                ReSetupTutorialSubscriber();
            }

            // A new drop item is instantiated only if a room controller is found when the event
            // arrives; the subscription ends with the controller's GameObject or at the next
            // reset, so reloads do not stack listeners.
            MapModel.GetAddDropItemEventOfAll()
                .ObserveOnMainThread()
                .Select(x => new DropItemEntityModel(x))
                .Subscribe(dropItemEntityModel => {
                    RoomSceneController controller = RoomSceneController.Find();
                    if(controller != null) {
                        RoomSceneDropItemController.Instantiate(PrefabFactory.DropItemPrefab, controller.transform.parent, false, dropItemEntityModel);
                    }
                })
                .AddTo(roomSceneController.gameObject)
                .AddTo(Instance._disposableBag);

            // Completion, and so the object ordering in AdvanceTime, waits until the current frame
            // has rendered.
            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Subscribes tutorial progress hooks for the fixed tutorial character; if that model is
        /// not found or created, it reports an assertion failure and adds no hooks. Every
        /// subscription goes into the bag and ends at the next reset.
        /// </summary>
        static void ReSetupTutorialSubscriber() {
            CharacterEntityModel charModel = CharacterModel.FindOrCreateModelOrNull("tutorial_character_entity_01");

            if(charModel == null) {
                AssertUtils.Failure("ReSetupTutorialSubscriber");
                return;
            }

            // Tutorial 1
            EnemyModel.GetEnemyCountChangedEvent()
                .Subscribe((Unit x) => {
                    // The first tutorial step completes once the map has no enemies left after a
                    // count change.
                    bool isCompletedFirstTutorial = EntityModelRepository.GetMapEntityModel().GetEnemies().Count == 0;
                    if(isCompletedFirstTutorial) {
                        TutorialModel.HookAllEnemyKilled();
                    }
                })
                .AddTo(Instance._disposableBag);

            CharacterModel.GetStateBehaviorObservableOf(charModel)
                .Where(x => x == CharacterEntityState.STAY_POWER_STONE)
                .Subscribe(x => TutorialModel.HookPutCharacterToPowerStone())
                .AddTo(Instance._disposableBag);

            // Any state other than STAY_POWER_STONE and STAY_POWER_STONE_OPEN counts as taken from
            // the stone, so opening the stone does not fire this hook.
            CharacterModel.GetStateBehaviorObservableOf(charModel)
                .Where(x => x != CharacterEntityState.STAY_POWER_STONE && x != CharacterEntityState.STAY_POWER_STONE_OPEN)
                .Subscribe(x => TutorialModel.HookTakeCharacterFromPowerStone())
                .AddTo(Instance._disposableBag);

            // Tutorial 2
            CharacterModel.GetAddItemObservableOf(charModel)
                .Subscribe((ItemEntity _) => TutorialModel.HookItemUsed())
                .AddTo(Instance._disposableBag);

            // Tutorial 3
            CharacterModel.GetStateBehaviorObservableOf(charModel)
                .Where(state => state == CharacterEntityState.DEAD)
                .Subscribe((CharacterEntityState _) => TutorialModel.HookDead())
                .AddTo(Instance._disposableBag);
        }
    }
}

/*
 * Wires up the room scene on Start. It subscribes to model streams that show the god dialogue when
 * a map is unlocked and on game over. Once loading finishes, it fires the shutter-chance check and
 * the photo quest sync. It also spawns a character prefab for each character added to the map and
 * places the map objects. Most handlers are skipped during the tutorial, and the outer
 * subscriptions are tied to this GameObject. App pause clears the advance time, resume publishes
 * the advance-time hook, and Start publishes that hook once at its end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

namespace Telrinia
{
    public class RoomSceneController : MonoBehaviour
    {
        /** MapObjectのPrefab */
        public GameObject mapObjectPrehab;

        public GameObject DebugCanvasGameObject;

        public GameObject DebugSpeedButtonGameObject;

        public GameObject DebugMapButtonGameObject;
        public GameObject DebugCommicButtonGameObject;
        public GameObject DebugFinishTutorialButtonGameObject;

        // Start is called before the first frame update
        private void Start()
        {
            // クリアしたマップ開放
            EntityModelRepository.GetPlayerEntityModel().OpenNextMapRxProperty
                .Where(_ => !TutorialModel.IsInTutorial())
                .ObserveOnMainThread()
                .Subscribe(x =>
                {
                    // The two dialogues run in sequence. The second text is built only after the
                    // first dialogue emits once, and the value x from OpenNextMapRxProperty is
                    // resolved with MapType.GetMapType to name the map.
                    RoomSceneUiOverlaysController.ShowGodImage("おお！よくやったぞ！ボスこあくもんを退治できたようじゃ！しっかりわんにゃいとたちが育っているようじゃ。お主のついてない出来事もへっていくじゃろう！", 7.0f, 0.0f)
                        .Take(1)
                        .Subscribe(y =>
                        {
                            string nextMapText = "そろそろ" + MapType.GetMapType(x).Name + "にいるこあくもんたちも退治できそうじゃ。メニューのマップから移動できるから移動してみるとよいぞ！";
                            // When the opened map is the Aquarium, the usual "move there" text is
                            // replaced by a closing message.
                            if (MapType.GetMapType(x).Value == MapMasterType.Aquarium)
                            {
                                nextMapText = "おお、いまわしの用意した所はすべてクリアーしてしまったようじゃのう。すまんがこの先は準備中なのじゃ。アップデートを待ってほしいのじゃ！";
                            }

                            RoomSceneUiOverlaysController.ShowGodImage(nextMapText, 0.0f, 0.0f)
                                .Take(1)
                                .Subscribe(_ =>
                                {
                                });
                        });
                }).AddTo(gameObject);

            // ゲームオーバー
            ApplicationModel.IsGameOverBehaviorObservable()
                .Where(_ => !TutorialModel.IsInTutorial())
                .Subscribe(_ =>
                {
                    // Both texts are shown as consecutive pages of one dialogue. ResetGameOver
                    // runs only if the dialogue's first emission is true; a false result leaves
                    // the game-over state in place.
                    List<string> textList = new List<string>();
                    textList.Add("おお・・パワーストーンの力がなくなってしまったようじゃ・・・。パワーストーンの力がなくなるとわんにゃいとは動けなくなるのでこまめにこあくもんを退治するのじゃ！\n今回はワシが回復させておくからわんにゃいとを休めてまた頑張るのじゃ！");
                    textList.Add("あと回復の手数料をちょっとだけもらっておくぞ！");
                    RoomSceneUiOverlaysController.ShowGodImage(textList, 2.0f, 0.0f)
                        .Take(1)
                        .Where(isComplete => isComplete)
                        .Subscribe(x =>
                        {
                            EntityModelRepository.GetRoomEntityModel().ResetGameOver();
                        });
                }).AddTo(gameObject);

            // 読み込み完了後にシャッターチャンスの判定イベントを通知する
            EntityModelRepository.GetRoomEntityModel().StateRxProperty
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Where(_ => !TutorialModel.IsInTutorial() || TutorialModel.IsShutterTutorial())
                .Where(x => x == RoomEntityState.FINISH_LOADING)
                .Delay(TimeSpan.FromSeconds(0.01))
                .Subscribe(x =>
                {
                    // Runs each time the room state changes to FINISH_LOADING, since
                    // DistinctUntilChanged drops repeats, after a 10 ms delay. Unlike the later
                    // FINISH_LOADING handler, it also runs during the shutter tutorial.
                    RoomSceneShutterChanceModel.GetShutterChanceCheckEventObserver().OnNext(Unit.Default);
                }).AddTo(gameObject);

            // CharacterEntityの追加を監視して、シーンにPrefabを配置する
            EntityModelRepository.CharacterEntityAddToMapEvent
                .Where(_ => !TutorialModel.IsInTutorial())
                .CombineLatest(
                    CharacterModel.GetCharacterPrefabObservable(),
                    Eppy.Tuple.Create
                )
                .Subscribe(tuple =>
                {
                    // CombineLatest emits only after both streams have produced a value, and again
                    // whenever either one does. So a new prefab value also spawns one more
                    // character for the most recent id. Spawned objects become siblings of this
                    // controller.
                    var character = Instantiate(tuple.Item2, transform.parent, false);
                    character.GetComponent<RoomSceneCharacterController>().entityModel =
                        EntityModelRepository.GetCharacterEntityModel(tuple.Item1);
                }).AddTo(gameObject);

            // マップのオブジェクトを配置する
            EntityModelRepository.GetMapEntityModel().GetMapType().MapObjects.ForEach(mapObj =>
                {
                        // Start runs this once, using the map type that is current at that moment.
                        var mapObject = Instantiate(mapObjectPrehab, transform.parent, false);
                        mapObject.GetComponent<RoomSceneMapObjectController>().MapObject = mapObj;
                }
            );

            // シーンの読み込み完了後に実行する
            EntityModelRepository.GetRoomEntityModel().StateRxProperty
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Where(_ => !TutorialModel.IsInTutorial())
                .Where(x => x == RoomEntityState.FINISH_LOADING)
                .Delay(TimeSpan.FromSeconds(0.01))
                .Subscribe(_ =>
                {
                    // ユーザーフォトのクエスト状態を同期する
                    UserPhotoQuestStatusSyncSingletonModel.Request();
                }).AddTo(gameObject);

            // バックグラウンドに行ったら経過時間をゼロにする
            ApplicationEventsController.OnApplicationPauseEvent.Subscribe(status => {
                // A true status means the app is going to the background; false means it has
                // returned.
                if (status)
                {
                    // Pauseイベントなのでゲームで使う経過時間をバックグランド中にゼロにする
                    EntityModelRepository.GetRoomEntityModel().ClearFinishedAdvanceTime();
                }
                else
                {
                    // バックグラウンドから復帰したので経過時間を考慮してゲーム内のイベントを行う
                    RoomSceneGameModel.PublishAdvanceTimeHookEvent();
                }
            }).AddTo(gameObject);

            // チュートリアル終了後、しばらくしたら時間経過の説明を表示する
            double IgnoreSeconds = 60.0 * 5;  // 終了から5分を超えていたら表示しない
            double NotifySeconds = 30;        // 終了から30秒後に通知する
            TutorialModel.GetTutorialFinishObservable()
            .Where(_ => TutorialModel.GetTutorialFinishedDateTime() != null)
            .Where(_ => (DateTimeUtils.Now() - TutorialModel.GetTutorialFinishedDateTime().Value).TotalSeconds <= IgnoreSeconds)
            .Subscribe(_ => {
                // Seconds left until 30 s after the tutorial finished. For example, finishing 12 s
                // ago gives an 18 s timer. Finishing 45 s ago gives -15, which is clamped to 1 s.
                // Finishing more than 300 s ago was already filtered out.
                double sec = NotifySeconds - (DateTimeUtils.Now() - TutorialModel.GetTutorialFinishedDateTime().Value).TotalSeconds;
                if (sec < 1.0) {
                    sec = 1.0;
                }
                // The age is checked again when the timer fires. The finish time is then cleared
                // before the dialogue, so any later emission of the finish observable finds null
                // and shows nothing.
                Observable.Timer(TimeSpan.FromSeconds(sec))
                .Where(y => TutorialModel.GetTutorialFinishedDateTime() != null)
                .Where(y => (DateTimeUtils.Now() - TutorialModel.GetTutorialFinishedDateTime().Value).TotalSeconds <= IgnoreSeconds)
                .Subscribe(y => {
                    TutorialModel.ClearTutorialFinishedDateTime();
                    RoomSceneUiOverlaysController.ShowGodImage(
                        "ついでに言っておくが、このゲームは実際の時間でゲーム内の時間が進むのじゃ。\nご飯でも食べてまた遊びに来てくれると嬉しいのじゃ！\n\nお主が見てない間にもわんにゃいとはこあくもんを退治して守ってくれているはずじゃ！\n"
                    ).Subscribe(__ => { });
                }).AddTo(gameObject);
            }).AddTo(gameObject);

            // ゲーム時間経過イベント通知トリガー処理
            // 時間経過するイベントが発火した場合は、ここで発火処理を実施
            RoomSceneGameModel.PublishAdvanceTimeHookEvent();
        }

        /// <summary>
        /// The leading slash limits the search to root-level objects named RoomSceneController.
        /// Returns null when no such object exists.
        /// </summary>
        public static RoomSceneController Find()
        {
            var gameObject = GameObject.Find("/RoomSceneController");
            return gameObject == null ? null : gameObject.GetComponent<RoomSceneController>();
        }
    }
}

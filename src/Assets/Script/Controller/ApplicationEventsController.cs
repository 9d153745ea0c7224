/*
 * Turns Unity's application quit, pause and active-scene-change callbacks into UniRx streams, and
 * turns dialog-close notices into a static stream. There is one controller, found or created on
 * demand by Instance(), and it is kept alive across scene loads. Each static event property calls
 * Instance(), so reading any of them makes sure the controller exists before a caller subscribes.
 * In Start the controller subscribes to its own streams: it asks DataStoreSingletonModel to save
 * when the app quits or goes to the background. Subjects do not replay, so a listener only gets
 * events raised after it subscribes.
 */
using System;
using Fabric.Crashlytics;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Telrinia
{
    /// <summary>
    /// 通知系を受け取る。
    /// ApplicationEventsController.Instance() から生で触っている最低限の箇所があるので注意
    /// </summary>
    public class ApplicationEventsController : MonoBehaviour
    {
        /// <summary>
        /// The cached controller. It stays null until Instance() first runs, and Unity's overloaded
        /// null check also treats a destroyed component as null.
        /// </summary>
        private static ApplicationEventsController _instance;

        /// <summary>
        /// アプリが終了するとき
        /// </summary>
        public static Subject<Unit> OnApplicationQuitEvent {
            get {
                return Instance()._onApplicationQuitEvent;
            }
        }
        private readonly Subject<Unit> _onApplicationQuitEvent = new Subject<Unit>();
    
        /// <summary>
        /// アプリの状態が変わるとき
        /// 例: ホームキーでバックグラウンドに行くとき, バックグラウンドから復帰したとき
        /// </summary>
        public static Subject<bool> OnApplicationPauseEvent {
            get {
                return Instance()._onApplicationPauseEvent;
            }
        }
        private readonly Subject<bool> _onApplicationPauseEvent = new Subject<bool>();

        /// <summary>
        /// シーンが切り替わったとき
        /// </summary>
        public static Subject<Scene> SceneChangedEvent {
            get {
                return Instance()._sceneChangedEvent;
            }
        }
        private readonly Subject<Scene> _sceneChangedEvent = new Subject<Scene>();

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static ApplicationEventsController Instance()
        {
            // Lookup order: reuse the cached instance, then search the loaded scenes, and create a
            // new one only if neither finds a controller.
            if (_instance == null) {
                _instance = (ApplicationEventsController)FindObjectOfType(typeof(ApplicationEventsController));

                if (_instance == null) {
                    // The new object's Awake runs inside AddComponent, so it is already marked to
                    // survive scene loads before this line's own DontDestroyOnLoad.
                    _instance  = new GameObject("ApplicationSingleton").AddComponent<ApplicationEventsController>();
                    DontDestroyOnLoad(_instance);
                }
            }
            return _instance;
        }
    
        /// <summary>
        /// 起動の直後に1度だけ呼ばれる
        /// </summary>
        private void Awake()
        {
            // This keeps a controller that was placed in a scene, not just one created by
            // Instance(), alive through scene changes, so its subjects and subscriptions persist.
            DontDestroyOnLoad(this);
        }

        private void Start()
        {
            // Crashlytics debug mode is turned on only in non-release builds.
            if (!Environment.IsRelease) {
                Crashlytics.SetDebugMode(true);
            }
            // Saving on quit rides on this controller's own stream. AddTo ties the subscription's
            // lifetime to this GameObject.
            _onApplicationQuitEvent.Subscribe(_ => {
                DataStoreSingletonModel.SaveAllRequest(true);
            }).AddTo(gameObject);

            // Only true, meaning the app went to the background, triggers a save and closes open
            // dialogs. A return to the foreground (false) is still passed to outside subscribers
            // but does nothing here.
            _onApplicationPauseEvent.Subscribe(pauseStatus => {
                if (pauseStatus) {
                    DataStoreSingletonModel.SaveAllRequest(true);
                    PublishDialogCloseEvent();
                }
            }).AddTo(gameObject);

            // This bridges SceneManager.activeSceneChanged into an observable of (previous, new)
            // pairs and forwards only the new active scene to SceneChangedEvent. The handler is
            // removed when this GameObject is destroyed.
            Observable.FromEvent<UnityEngine.Events.UnityAction<Scene, Scene>, Tuple<Scene, Scene>>(
                h => (previousActiveScene, newActiveScene) => h(Tuple.Create(previousActiveScene, newActiveScene)),
                h => SceneManager.activeSceneChanged += h,
                h => SceneManager.activeSceneChanged -= h)
                .Subscribe(x => _sceneChangedEvent.OnNext(x.Item2))
                .AddTo(gameObject);
        }

        /// <summary>
        /// ダイアログが閉じたとき
        /// </summary>
        public static IObservable<Unit> DialogCloseEvent {
            get {
                return _dialogCloseEvent;
            }
        }
        public static void PublishDialogCloseEvent()
        {
            _dialogCloseEvent.OnNext(Unit.Default);
        }
        /// <summary>
        /// This subject is static, not an instance field, so DialogCloseEvent and
        /// PublishDialogCloseEvent work without creating or finding the controller.
        /// </summary>
        private static readonly Subject<Unit> _dialogCloseEvent = new Subject<Unit>();
        
        /// <summary>
        /// MonoBehavior標準のメソッド: Unity で OnApplicationQuit が呼ばれた時
        /// </summary>
        private void OnApplicationQuit()
        {
            // Unity calls this on the component, and it republishes the call into the subject that
            // the Start subscription and outside listeners observe.
            _onApplicationQuitEvent.OnNext(Unit.Default);
        }

        /// <summary>
        /// MonoBehavior標準のメソッド: Unity で OnApplicationPause が呼ばれた時
        ///
        /// (引数の値が真であればバックグラウンド、偽であれば前面に来た時)
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            _onApplicationPauseEvent.OnNext(pauseStatus);
        }
    }
}

using System;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class AdSingletonModel : MonoBehaviour
    {
        /// <summary>
        /// Filled lazily by Instance(); Awake does not set it, so an object placed in a scene is
        /// only picked up through FindObjectOfType.
        /// </summary>
        private static AdSingletonModel _instance;

        // A/B 共通 10, (ADGはドキュメント的には10秒以上) 基本的にConentが来たらすぐリロードして表示しているので、ここの数値はあんま重要じゃない
        private const double AdgReloadContentDelayTime = 10;

        /// <summary>
        /// Period in seconds of the interval set up in Start; each tick only calls load when the
        /// video is not ready, so while one is ready a tick just re-checks readiness.
        /// </summary>
        private const double AdgVideoRewardReloadSpan = 10;

        /// <summary>
        /// Per-instance flag, set before the setup calls, so a second call to
        /// SetUpAdGenerationIfNeeds returns at once.
        /// </summary>
        private bool _didApplicationFirstInitialized;

        /// <summary>
        /// Each value makes the subscription in Start re-read isReady and push the result into
        /// VideoRewardReadyRxProperty.
        /// </summary>
        private readonly Subject<Unit> VideoRewardReadyStatusMayBeChangedEvent = new Subject<Unit>();

        private readonly Subject<Unit> NeedsBannerReloadEvent = new Subject<Unit>();

        private readonly Subject<Unit> NeedsVideoRewardReloadEvent = new Subject<Unit>();

        /// <summary>
        /// Receives Success from VAMPDidComplete and Failure from VAMPDidFail; ShowVideoReward
        /// hands out only its first value.
        /// </summary>
        private readonly Subject<VideoRewardResult> VideoRewardResultEvent = new Subject<VideoRewardResult>();

        private readonly Subject<Unit> VideoDidCloseEvent = new Subject<Unit>();

        /// <summary>
        /// Starts false, so subscribers get a value before the first readiness check; later
        /// subscribers receive the latest value.
        /// </summary>
        public readonly BehaviorSubject<bool> VideoRewardReadyRxProperty = new BehaviorSubject<bool>(false);

        public AdSingletonModel()
        {
        }

        public static AdSingletonModel Instance()
        {
            // publicなstaticなメソッドではthis.gameObjectを取得できないので、代わりによしなにPrefabからよしなにとってくる感じにするんだけど、まあシンプルにすると以下
            if (_instance == null)
            {
                // Reuses a component already in the loaded scenes rather than creating a
                // duplicate.
                _instance = (AdSingletonModel)FindObjectOfType(typeof(AdSingletonModel));

                if (_instance == null)
                {
                    // The GameObject name matches ADGUnitySDK.MessageObjName, so banner messages
                    // addressed by that name reach this object.
                    _instance = new GameObject("AdSingletonModel").AddComponent<AdSingletonModel>();

                    // Application中ずっとあり続けて欲しい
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
            // Runs before the subscriptions below, so the first video load starts before anything
            // listens for readiness changes.
            SetUpAdGenerationIfNeeds();

            // AddTo disposes each subscription when this GameObject is destroyed.
            ApplicationEventsController.OnApplicationQuitEvent
                .Subscribe(_ => FinishAdGenerationOnApplicationQuit())
                .AddTo(this.gameObject);

            NeedsBannerReloadEvent
                .Subscribe(_ => LoadBanner())
                .AddTo(this.gameObject);

            NeedsVideoRewardReloadEvent
                .Subscribe(_ =>
                {
                    // Readiness is read right after load, so a load still in progress reads false
                    // until VAMPDidReceive signals again.
                    LoadVideoRewardIfNeeds();
                    VideoRewardReadyStatusMayBeChangedEvent.OnNext(Unit.Default);
                })
                .AddTo(this.gameObject);

            // 30分で消える広告があるので、その対応をあれこれ
            Observable.Interval(TimeSpan.FromSeconds(AdgVideoRewardReloadSpan))
                .Subscribe(_ => NeedsVideoRewardReloadEvent.OnNext(Unit.Default))
                .AddTo(this.gameObject);

            VideoRewardReadyStatusMayBeChangedEvent
                .Subscribe(_ => VideoRewardReadyRxProperty.OnNext(IsNextVideoRewardAvailable()))
                .AddTo(this.gameObject);

            // Pushes the current readiness once now, because setup already ran before this
            // subscription existed.
            VideoRewardReadyStatusMayBeChangedEvent.OnNext(Unit.Default);


            // Restarts the music that ShowVideoReward stopped.
            VideoDidCloseEvent
                .Subscribe(_ => BGMController.PlayBGMIfStopped())
                .AddTo(this.gameObject);
        }

        private void SetUpAdGenerationIfNeeds()
        {
            if (_didApplicationFirstInitialized) return;
            _didApplicationFirstInitialized = true;

            SetUpAdGenerationOnce();

            SetUpAdGenerationVampOnce();
        }
        
        /// <summary>
        /// 下部にバナーを表示セットアップ
        /// </summary>
        private void SetUpAdGenerationOnce()
        {
            // On unsupported runtimes ADGUnitySDK is never touched.
            if (!IsAdsAvailableRuntime()) return;

            ADGUnitySDK.IOSLocationID = "YOUR_ADG_IOS_LOCATION_ID";
            ADGUnitySDK.AndroidLocationID = "YOUR_ADG_ANDROID_LOCATION_ID";
            ADGUnitySDK.AdType = "SP";
            ADGUnitySDK.X = 0;
            ADGUnitySDK.Y = 0;
            ADGUnitySDK.IsIOSEasyPosition = true;
            ADGUnitySDK.Horizontal = "CENTER";
            ADGUnitySDK.Vertical = "BOTTOM";
            // どうやら、ADGにはdefault値があるようで、ADGUnitySDK.Margin に直接指定するのは動かないか、反映されないが見えているときは動く
            ADGUnitySDK.Margin = AdConstants.AdgUnitySdkMargin;

            ADGUnitySDK.MessageObjName = "AdSingletonModel";
            // The banner is configured hidden and hidden again after initADG, so nothing appears
            // until ShowBanner or ShowBannerInTheTopAt.
            ADGUnitySDK.Hidden = true;

            ADGUnitySDK.initADG();
            ADGUnitySDK.hideADG();
        }
        
        /// <summary>
        /// ビデオ報酬セットアップ
        /// </summary>
        private void SetUpAdGenerationVampOnce()
        {
            if (!IsAdsAvailableRuntime()) return;

            //NOTE:ビデオ報酬は、決められたAndroid IDしか使用出来ない
            VAMPUnitySDK.initVAMP(this.gameObject, "YOUR_VAMP_PLACEMENT_ID");

            // Starts the first video load immediately after initialisation.
            LoadVideoRewardIfNeeds();
        }

        // spotの処理 finishはシーンをまたぐ時 https://tech.cyberagent.io/guide/sdk/external_link/adg/adg_unity/adg_unity_%E5%85%AC%E9%96%8B%E6%83%85%E5%A0%B1/adgunityadg_unity_specification#!use-code-tab
        public void FinishAdGenerationOnApplicationQuit()
        {
            if (!IsAdsAvailableRuntime()) return;

            ADGUnitySDK.finishADG();
        }
        
        public bool CanCallADG()
        {
            if (!IsAdsAvailableRuntime()) return false;

            return ADGUnitySDK.canCallADG();
        }

        public void ShowBanner()
        {
            if (!IsAdsAvailableRuntime()) return;

            ADGUnitySDK.showADG();
        }

        /// <summary>
        /// topY is a fraction of screen height. On Android with a 1920-pixel height, 0.1 gives a
        /// top margin of 192. On iPhone with a width of 750, x is 375 - 160 = 215. Both coordinates
        /// are clamped to 0, so widths under 320 or a zero size from the bridge never go negative.
        /// Other runtimes do nothing.
        /// </summary>
        public void ShowBannerInTheTopAt(float topY)
        {
            if (Environment.IsRuntimeAndroid())
            {
                var localY = (int)(GetScreenHeight() * topY);
                ADGUnitySDK.changeMarginADG(new int[] { 0, localY, 0, 0 });
                ADGUnitySDK.showADG();
            }
            else if (Environment.IsRuntimeIphone())
            {
                var localX = GetScreenWidth() * 0.5f - 160.0f;
                var localY = GetScreenHeight() * topY;

                ADGUnitySDK.changeLocationADG(Mathf.Max(0, localX), Mathf.Max(0, localY));
                ADGUnitySDK.showADG();
            }
        }

        public void HideBanner()
        {
            if (!IsAdsAvailableRuntime()) return;

            ADGUnitySDK.hideADG();
        }

        public void LoadBanner()
        {
            if (!IsAdsAvailableRuntime()) return;

            ADGUnitySDK.loadADG();
        }

        /// <summary>
        /// Returns Canceled at once on unsupported runtimes or when no video is ready. Otherwise it
        /// returns the first value pushed after show; the subject does not replay, so only values
        /// emitted after the caller subscribes are seen.
        /// </summary>
        public IObservable<VideoRewardResult> ShowVideoReward()
        {
            Debug.Log("[CHECK] [ShowVideoReward Called] is ready [" + VAMPUnitySDK.isReady() + "]");
            if (!IsAdsAvailableRuntime())
            {
                return Observable.Return(VideoRewardResult.Canceled);
            }

            IObservable<VideoRewardResult> result;
            if (VAMPUnitySDK.isReady())
            {
                //ビデオ報酬が開いている間だけ音楽を止める
                BGMController.StopBGM();

                result = VideoRewardResultEvent.First();
                EventRecordSingletonModel.SendAdGenerationAdjustEvent(
                    AdGenerationAnalyticsEvent.VideoAdClick);
                VAMPUnitySDK.show();
                // The reload request right after show does not call load while isReady still
                // reports true.
                NeedsVideoRewardReloadEvent.OnNext(Unit.Default);
            }
            else
            {
                result = Observable.Return(VideoRewardResult.Canceled);

                // 何かしらの要因でfail判定になった時の対応
                NeedsVideoRewardReloadEvent.OnNext(Unit.Default);
            }

            return result;
        }
        
        public bool IsNextVideoRewardAvailable()
        {
            if (!IsAdsAvailableRuntime()) return false;

            return VAMPUnitySDK.isReady();
        }

        public void LoadVideoRewardIfNeeds()
        {
            if (!IsAdsAvailableRuntime()) return;

            if (!VAMPUnitySDK.isReady())
            {
                VAMPUnitySDK.load();
            }
        }

        #region COMMON_ADG
        private void ADGReceiveAd(string msg)
        {
        }

        private void ADGFailedToReceiveAd(string msg)
        {
            // Reloads immediately, whereas the error-limit and connection cases wait
            // AdgReloadContentDelayTime seconds.
            NeedsBannerReloadEvent.OnNext(Unit.Default);
        }

        private void ADGExceedErrorLimit(string msg)
        {
            // リロード時間を待たずに、リロードし続けるようなことはダメだし、余計な時間も使ってはいけないので、指定してる秒数はワンチャン短くても良い気はする
            Observable.Timer(TimeSpan.FromSeconds(AdgReloadContentDelayTime))
                .ObserveOnMainThread()
                .Subscribe(_ => NeedsBannerReloadEvent.OnNext(Unit.Default));
        }

        private void ADGNeedConnection(string msg)
        {
            // リロード時間を待たずに、リロードし続けるようなことはダメだし、余計な時間も使ってはいけないので、指定してる秒数はワンチャン短くても良い気はする
            Observable.Timer(TimeSpan.FromSeconds(AdgReloadContentDelayTime))
                .ObserveOnMainThread()
                .Subscribe(_ => NeedsBannerReloadEvent.OnNext(Unit.Default));
        }
        #endregion

        #region VIDEO_REWARD
        private void VAMPDidReceive(string msg)
        {
            // Lets VideoRewardReadyRxProperty pick up the newly loaded video.
            VideoRewardReadyStatusMayBeChangedEvent.OnNext(Unit.Default);
            Debug.Log("[CHECK] [VAMPDidReceive] = [" + msg + "] is ready [" + VAMPUnitySDK.isReady() + "]");

        }

        private void VAMPDidFail(string msg)
        {
            // Completes a pending ShowVideoReward with Failure; the next load comes from the
            // interval or a later request.
            VideoRewardResultEvent.OnNext(VideoRewardResult.Failure);
            Debug.Log("[CHECK] [VAMPDidFail] = [" + msg + "] is ready [" + VAMPUnitySDK.isReady() + "]");
        }

        private void VAMPDidComplete(string msg)
        {
            // The analytics event is sent before Success is pushed to waiting callers.
            EventRecordSingletonModel.SendAdGenerationAdjustEvent(AdGenerationAnalyticsEvent.VideoAdAddIncentive);
            VideoRewardResultEvent.OnNext(VideoRewardResult.Success);
            Debug.Log("[CHECK] [VAMPDidComplete] = [" + msg + "] is ready [" + VAMPUnitySDK.isReady() + "]");
        }

        private void VAMPDidClose(string msg)
        {
            Debug.Log("[CHECK] [VAMPDidClose] = [" + msg + "] is ready [" + VAMPUnitySDK.isReady() + "]");
            // Requests the next video and then resumes music through VideoDidCloseEvent.
            NeedsVideoRewardReloadEvent.OnNext(Unit.Default);

            VideoDidCloseEvent.OnNext(Unit.Default);
        }
        #endregion

        private bool IsAdsAvailableRuntime()
        {
            // Ad availability depends only on the runtime platform.
            return Environment.IsRuntimeAndroid() || Environment.IsRuntimeIphone();
        }

        // NOTE: UnityEngine.Screen.currentResolution:更新はアップデートメソッドで UnityEngine.Screen.width & heighがアンドロイドでだめ
        private float GetScreenWidth()
        {
            if (Environment.IsRuntimeAndroid())
            {
                return(UnityEngine.Screen.currentResolution.width);
            }

            if (Environment.IsRuntimeIphone())
            {
                // A null width from the bridge becomes 0.
                return IosBridge.GetScreenWidth() ?? 0f;
            }

            return 0;
        }

        private float GetScreenHeight()
        {
            if (Environment.IsRuntimeAndroid())
            {
                return (UnityEngine.Screen.currentResolution.height);
            }

            if (Environment.IsRuntimeIphone())
            {
                return IosBridge.GetScreenHeight() ?? 0f;
            }

            return 0;
        }
    }
}

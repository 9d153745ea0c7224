/*
 * Controls the room loading overlay and its progress bar. The overlay starts visible and reappears
 * whenever the app resumes from pause. It hides once game loading switches from true to false and
 * the tagged characters report loaded animators, or after 0.3 seconds if there are no characters.
 * While the room is in the LOADING state, progress from time-advance events is sent to the bar
 * every 0.3 seconds as a whole percent.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneLoadingController : MonoBehaviour
    {
        public GameObject loading;
        public GameObject loadingBar;

        private void Awake()
        {
            loading.SetActive(true);
        }

        void Start()
        {
            ApplicationEventsController.OnApplicationPauseEvent
                .Subscribe(isPause =>
                {
                    if (!isPause)
                    {
                        loading.SetActive(true);
                    }
                }).AddTo(gameObject);

            var isGameLoadingObservable = ApplicationModel.IsGameLoadingBehaviorObservable;
            isGameLoadingObservable
                .ObserveOnMainThread()
                .Zip(isGameLoadingObservable.Skip(1), (Old, New) => new {Old, New})
                .Where(a => a.Old && !a.New)
                .Subscribe(a =>
                {
                    var charas = GameObject.FindGameObjectsWithTag("Character");
                    if(charas.Length > 0)
                    { 
                        Observable.Merge(
                                charas.Select(x =>
                                    x.GetComponent<RoomSceneCharacterController>()
                                    .GetLoadedAnimatorControllerObservable()
                                    .Where(IsLoaded => IsLoaded)
                                ))
                        .Buffer(charas.Length)
                        .Take(1)
                        .Subscribe(x =>
                        {
                            loading.SetActive(false);
                        });
                    }
                    else
                    {
                        Observable.Timer(TimeSpan.FromSeconds(.3f))
                            .Subscribe(x =>
                            {
                                loading.SetActive(false);
                            });
                    }
                }).AddTo(gameObject);

            var runPercent = 0;
            RoomSceneGameModel.GetOnChangedAdvanceTimeDataEventObservable()
                .Subscribe(timeData => {
                    // Truncated percent, e.g. 37 of 120 executed gives 30; it is written from the
                    // event here and read by the interval below.
                    runPercent = (int)((float)timeData.ExecutedCount / timeData.ExecutedMaxCount * 100.0f);
                }).AddTo(gameObject);
            Observable
                .Interval(TimeSpan.FromSeconds(0.3))
                .ObserveOnMainThread()
                .Where(x => EntityModelRepository.GetRoomEntityModel().StateRxProperty.Value == RoomEntityState.LOADING)
                .Subscribe(x =>
                {
                    loadingBar.GetComponent<RoomSceneHPBarForRectTransformController>()
                        .HpDisplayObserver
                        .OnNext(runPercent);
                }).AddTo(gameObject);
        }
    }
}

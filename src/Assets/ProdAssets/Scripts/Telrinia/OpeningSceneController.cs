/*
 * Drives the opening scene. It records the tutorial step for the start of the opening and hides
 * the next button. The button appears only after the scroll view reaches page 0 and a short timer
 * has run. A click on it records the finish step and loads the gacha scene. Background music is
 * fetched asynchronously and played once the clip arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Toolkit;

namespace Telrinia
{
    public class OpeningSceneController : MonoBehaviour
    {
        public Button NextButton;
        public OpeningSceneScrollViewController ScrollViewController;
        public AudioSource OpeningBGM;

        private void Start()
        {
            EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent.BeginOpening);
            NextButton.gameObject.SetActive(false);
            NextButton.OnClickAsObservable().Subscribe(_ =>
            {
                EventRecordSingletonModel.SendTutorialStepUnityEvent(TutorialStepAnalyticsEvent.FinishOpening);
                SceneUtils.GoGachaScene();
            }).AddTo(gameObject);
            // The subject starts at the last page, so this fires only after the user pages back to
            // index 0. First() then ends the subscription, so the timer starts once.
            ScrollViewController.CurrentPageIndexValueSubject.Where(i => i == 0).First().Subscribe(i =>
            {   // 表示後2秒経過から「つぎへ」表示
                Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(x =>
                {
                    NextButton.gameObject.SetActive(true);
                });
            }).AddTo(gameObject);

            // 開会式BGM再生
            BGMModel.GetBGMAudioClipObservable(BGMModel.MainAudioClipName)
                .Subscribe(audioClip =>
                {
                    OpeningBGM.clip = audioClip;
                    OpeningBGM.Play();
                });
        }
    }
}

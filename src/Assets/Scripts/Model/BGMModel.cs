/*
 * Loads a background music clip by name without blocking: GetBGMAudioClipObservable wraps the
 * LoadBGM coroutine in a UniRx observable that emits one AudioClip and then completes.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class BGMModel
    {
        public const string MainAudioClipName = "BGM_main";
        public const string BossAudioClipName = "BGM_boss";

        public static readonly BGMModel Instance = new BGMModel();

        private BGMModel()
        {
        }

        public static IObservable<AudioClip> GetBGMAudioClipObservable(string bgmName)
        {
            return Observable.FromCoroutine<AudioClip>(observer => LoadBGM(bgmName, observer));
        }

        static System.Collections.IEnumerator LoadBGM(string bgmName, IObserver<AudioClip> observer)
        {
            var req = TelriniaCommonsAssetsLoader.LoadAsyncBGM(bgmName);
            yield return req;
            // The as cast gives null instead of throwing when the loaded asset is not an
            // AudioClip, so subscribers can receive null.
            observer.OnNext(req.asset as AudioClip);
            observer.OnCompleted();
        }
    }
}

/*
 * Keeps one background music player alive across scenes and chooses the track from game state.
 * Awake keeps the first instance found and destroys duplicates. Start wires several streams: a
 * room that finishes loading marks the first load done and requests Boss or Main music, depending
 * on whether the map has a boss. The boss dying or escaping stops the music and requests Main
 * three seconds later, and app pause stops or resumes playback. Requests pass through a
 * BehaviorSubject to PlayMainBGM or PlayBossBGM, which load a new clip only when the current one
 * differs. The static methods act on whichever instance is found.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// BGMを制御するクラス。シーン間でインスタンスを保持する。
    /// </summary>
    public class BGMController : MonoBehaviour
    {
        [CanBeNull]
        private AudioSource _audioSource;
        /// <summary>
        /// Stays null until the first room finishes loading; DidFirstLoad reads that as false.
        /// </summary>
        private bool? _didFirstLoad;
        [NotNull]
        private readonly AudioSourceWrapper _audioSourceWrapper = new AudioSourceWrapper();
        
        /// <summary>
        /// Holds the last requested track. The initial None is filtered out downstream.
        /// </summary>
        private readonly BehaviorSubject<BGMType> _bgmTypeRxProperty = new BehaviorSubject<BGMType>(BGMType.None);


        [CanBeNull]
        private static BGMController _instance = null;
        /// <summary>
        /// Caches the first BGMController found, or null when none exists.
        /// </summary>
        private static BGMController NullableInstance 
        {
            get
            {
                if(_instance == null)
                {
                    _instance = FindObjectOfType<BGMController>();
                }
                return _instance;
            }
        }

        private bool DidFirstLoad
        {
            get
            {
                return _didFirstLoad ?? false;
            }
        }

        private void Awake()
        {
            var instance = NullableInstance;
            // A duplicate is destroyed before it attaches its audio source, so the surviving
            // instance keeps playing across scene loads.
            if(instance != null && this != instance)
            {
                Destroy(this.gameObject);
                return;
            }
            
            _audioSourceWrapper.SetAudioSource(GetComponent<AudioSource>());
            
            DontDestroyOnLoad(this.gameObject);
        }

        /// <summary>
        /// Track requests are dropped until the first room load completes, including the value the
        /// BehaviorSubject replays when this subscription is made.
        /// </summary>
        private void Start()
        {

            // 最初のBGMを再生する
            _bgmTypeRxProperty
                .Where(x => x != BGMType.None)
                .Where(_ => DidFirstLoad)
                .ObserveOnMainThread()
                .Subscribe(type =>
                {
                    switch (type)
                    {
                        case BGMType.Main:
                            this.PlayMainBGM();
                            break;
                        case BGMType.Boss:
                            this.PlayBossBGM();
                            break;
                    }
                })
                .AddTo(gameObject);

            // DistinctUntilChanged makes consecutive FINISH_LOADING values fire only once; the
            // state must change before a later load triggers again.
            EntityModelRepository.GetRoomEntityModel().StateRxProperty
                .ObserveOnMainThread()
                .DistinctUntilChanged()
                .Where(x => x == RoomEntityState.FINISH_LOADING)
                .Subscribe(_ =>
                {
                    _didFirstLoad = true;
                    var isBossRoom = EntityModelRepository.GetMapEntityModel().ExistsBoss();
                    _bgmTypeRxProperty.OnNext(isBossRoom ? BGMType.Boss : BGMType.Main);
                })
                .AddTo(gameObject);

            // ボスが逃げるor倒した場合はBGM Mainを再生する
            EnemyModel.StateChangedEvent.Where(x => x.State == EnemyEntityState.DEAD || x.State == EnemyEntityState.ESCAPE)
                .Where(x => x.EnemyTypeValue ==EntityModelRepository.GetMapEntityModel().BossTypeRxProperty.Value)
                .Subscribe(_ =>
                {
                    // The filter above compares the enemy type with the map's boss type at the
                    // time of the event, so only the boss leaving stops the music.
                    this._audioSourceWrapper.StopAudio();
                    // Three seconds of silence pass before Main is requested again.
                    Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(_ =>
                    {
                        this._bgmTypeRxProperty.OnNext(BGMType.Main);
                    });
                })
                .AddTo(gameObject);

            // A true status means the app is pausing.
            ApplicationEventsController.OnApplicationPauseEvent
                .Subscribe(status =>
                {
                    if (status)
                    {
                        _audioSourceWrapper.StopAudio();
                    }
                    else
                    {
                        _audioSourceWrapper.PlayAudioIfStopped();
                    }
                })
                .AddTo(gameObject);
        }

        private void PlayMainBGM()
        {
            // If Main is already loaded, playback only resumes. Otherwise the clip is loaded
            // asynchronously, assigned, then started.
            if (_audioSourceWrapper.ClipName == BGMModel.MainAudioClipName)
            {
                _audioSourceWrapper.PlayAudioIfStopped();
            }
            else
            {
                BGMModel.GetBGMAudioClipObservable(BGMModel.MainAudioClipName)
                    .Subscribe(audioClip =>
                    {
                        _audioSourceWrapper.Clip = audioClip;
                        _audioSourceWrapper.PlayAudioIfStopped();
                    });
            }
        }

        private void PlayBossBGM()
        {
            if (_audioSourceWrapper.ClipName == BGMModel.BossAudioClipName)
            {
                _audioSourceWrapper.PlayAudioIfStopped();
            }
            else
            {
                BGMModel.GetBGMAudioClipObservable(BGMModel.BossAudioClipName)
                    .Subscribe(audioClip =>
                    {
                        _audioSourceWrapper.Clip = audioClip;
                        _audioSourceWrapper.PlayAudioIfStopped();
                    });
            }
        }

        /// <summary>
        /// 既に再生されていれば再生、一時停止の場合は再生しない
        /// </summary>
        public static void PlayBGMIfStopped()
        {
            // The static calls do nothing when no instance exists.
            var instance = NullableInstance;
            if (instance == null)
            {
                return;
            }

            instance._audioSourceWrapper.PlayAudioIfStopped();
        }

        /// <summary>
        /// 再生を止める
        /// </summary>
        public static void StopBGM()
        {
            var instance = NullableInstance;
            if (instance == null)
            {
                return;
            }
            
            instance._audioSourceWrapper.StopAudio();
        }

        private void OnDestory()
        {
            var instance = NullableInstance;
            if(instance != null && this == instance)
            {
                _instance = null;
            }
        }
    }
}

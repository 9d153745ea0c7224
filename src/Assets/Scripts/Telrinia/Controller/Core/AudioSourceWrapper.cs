/*
 * Wraps an optional AudioSource so callers can read or swap its clip, start it only when it is not
 * already playing, and stop it. Until SetAudioSource is called, every member does nothing or
 * returns null.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// AudioSourceをラップしてロジックを記載する
    /// </summary>
    public class AudioSourceWrapper
    {
        [CanBeNull]
        private AudioSource _audioSource;

        public void SetAudioSource([NotNull] AudioSource audioSource)
        {
            _audioSource = audioSource;
        }

        [CanBeNull]
        public string ClipName
        {
            get
            {
                // Null comes back both when no source is set and when the source has no clip.
                if (_audioSource != null && _audioSource.clip != null)
                {
                    return _audioSource.clip.name;
                }

                return null;
            }
        }

        [CanBeNull]
        public AudioClip Clip
        {
            get { return _audioSource != null ? _audioSource.clip : null; }
            set
            {
                // Assigning a clip with no source set is silently dropped.
                if (_audioSource != null)
                {
                    _audioSource.clip = value;
                }
            }
        }

        // ------------------------------------------

        /// <summary>
        /// AudioSourceが再生されていなければ再生する
        /// </summary>
        public void PlayAudioIfStopped()
        {
            // Play on a source that is already playing restarts the clip, so it is skipped in that
            // case.
            if (_audioSource != null && !_audioSource.isPlaying)
            {
                _audioSource.Play();
            }
        }

        /// <summary>
        /// 再生を止める
        /// </summary>
        public void StopAudio()
        {
            if (_audioSource != null)
            {
                _audioSource.Stop();
            }
        }
    }
}

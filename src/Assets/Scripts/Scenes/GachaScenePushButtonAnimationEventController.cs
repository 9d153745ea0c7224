/*
 * Holds two audio sources for the push button's sound effects, and each public method plays one of
 * them. Unity animation events can call these methods by name from the button's clips.
 */
using UnityEngine;

namespace Telrinia
{
    public class GachaScenePushButtonAnimationEventController : MonoBehaviour
    {
        [SerializeField] public AudioSource SEAudioSource;
        [SerializeField] public AudioSource SE2AudioSource;
        // Start is called before the first frame update
        void Start()
        {
        }

        public void PlaySESoundAnimationEvent()
        {
            SEAudioSource.Play();
        }

        public void PlaySE2SoundAnimationEvent()
        {
            SE2AudioSource.Play();
        }
    }
}

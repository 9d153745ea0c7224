/*
 * Receives animation events on the god image. It plays the slide sound and forwards the end of the
 * Enter and Bye animations to the GodImageCanvasController on GodImageOverlay.
 */
using UnityEngine;

namespace Telrinia
{
    public class GodImageController : MonoBehaviour
    {
        public GameObject GodImageOverlay;
        public AudioSource GodSlideAudioSource;

        void Start()
        {
        }

        void Update()
        {
        }

        public void GodSlideAnimation()
        {
            GodSlideAudioSource.Play();
        }

        public void FinishEnterAnimation()
        {
            this.GodImageOverlay.GetComponent<GodImageCanvasController>().OnShowAnimationCompleted();
        }

        public void FinishByeAnimation()
        {
            this.GodImageOverlay.GetComponent<GodImageCanvasController>().OnHideAnimationCompleted();
        }
    }
}

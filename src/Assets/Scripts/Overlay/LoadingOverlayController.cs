/*
 * A loading overlay with a spinning indicator and a configurable background. Start begins the spin
 * once. Show activates the overlay, makes the indicator white or fully transparent, and passes the
 * lock and dim flags to the background child. Hide only deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OverlayInterface
{
    public interface ILoadingOverlay
    {
        void Show(bool screenLock, bool dimBackground, bool showIndicator);
        void Hide();
    }
}

namespace Telrinia
{
    public class LoadingOverlayController : MonoBehaviour, OverlayInterface.ILoadingOverlay, OverlayInterface.IUIOverlays
    {
        public GameObject LoadingIndicatorImageGameObject;

        private OverlayBackgroundController BackgroundController
        {
            get { return GetComponentInChildren<OverlayBackgroundController>(); }
        }

        private Image LoadingIndicatorImage
        {
            get { return LoadingIndicatorImageGameObject.GetComponent<Image>(); }
        }

        private void Start()
        {
            StartLoading();
        }

        public void Show(bool screenLock, bool dimBackground = false, bool showIndicator = true)
        {
            gameObject.SetActive(true);
            // A hidden indicator keeps its GameObject active and only gets a clear color, so it is
            // not deactivated.
            LoadingIndicatorImage.color = showIndicator ? Color.white : Color.clear;
            BackgroundController.Configure(screenLock, dimBackground);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void StartLoading()
        {
            StopLoading();
            // z -1 spins the opposite way to the loading screen canvas indicator, which uses z 1.
            iTween.RotateBy(LoadingIndicatorImage.gameObject,
                iTween.Hash("z", -1, "easeType", "linear", "looptype", iTween.LoopType.loop));
        }

        private void StopLoading()
        {
            iTween.Stop(LoadingIndicatorImage.gameObject);
        }
    }
}

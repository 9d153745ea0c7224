/*
 * Shows or hides a full-screen loading canvas through static calls that look up the scene's root
 * object by path on every call. Loading mode shows a spinning indicator over the background's
 * original color. Screen-lock mode hides the indicator and makes the background transparent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class LoadingScreenCanvasRootController : MonoBehaviour
    {
        public GameObject LoadingScreenCanvas;
        public Image BackgroundImage;
        public Image LoadingIndicatorImage;
        /// <summary>
        /// Holds the background color captured in Awake. It is restored whenever loading mode
        /// follows a screen lock that set the color to clear.
        /// </summary>
        private Color _backgroundImageColor = Color.clear;

        private void Awake()
        {
            _backgroundImageColor = BackgroundImage.color;
        }

        private static LoadingScreenCanvasRootController GetControllerOnScene()
        {
            return GameObject.Find("/LoadingScreenCanvasRoot")
                .GetComponent<LoadingScreenCanvasRootController>();
        }

        public static void SetShowLoading(bool show)
        {
            SetShow(show, false);
        }

        public static void SetShowScreenLock(bool show)
        {
            SetShow(show, true);
        }

        private static void SetShow(bool show, bool forScreenLock)
        {
            if (show)
            {
                Show(forScreenLock);
            }
            else
            {
                Hide();
            }
        }

        private static void Show(bool forScreenLock = false)
        {
            var controller = GetControllerOnScene();
            controller.ShowConfigure(forScreenLock);
            controller.StartLoading();

            controller.LoadingScreenCanvas.SetActive(true);
        }

        private static void Hide()
        {
            var controller = GetControllerOnScene();

            controller.StopLoading();
            controller.LoadingScreenCanvas.SetActive(false);
        }

        private void ShowConfigure(bool forScreenLock)
        {
            var showIndicator = !forScreenLock;
            // Example: SetShowScreenLock(true) gives showIndicator false, so the indicator is
            // deactivated and the background becomes Color.clear. SetShowLoading(true) brings back
            // the captured color.
            var indicatorColor = showIndicator ? _backgroundImageColor : Color.clear;

            LoadingIndicatorImage.gameObject.SetActive(showIndicator);
            BackgroundImage.color = indicatorColor;
        }

        private void StartLoading()
        {
            // Stopping first keeps repeated Show calls from stacking rotation tweens on the same
            // indicator.
            StopLoading();
            iTween.RotateBy(LoadingIndicatorImage.gameObject,
                iTween.Hash("z", 1, "easeType", "linear", "looptype", iTween.LoopType.loop));
        }

        private void StopLoading()
        {
            iTween.Stop(LoadingIndicatorImage.gameObject);
        }
    }
}

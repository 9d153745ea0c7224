/*
 * Static facade over the gacha scene's overlay layer, which holds a loading overlay and a guide
 * image overlay. Each call looks up the component again through UiCanvasController.Find() rather
 * than caching it. Every Show method first shows the overlay canvas and hides both children, so
 * only the requested overlay is visible afterwards. The guide image methods return the observable
 * from GodImageCanvasController.Show, which callers subscribe to in order to act when it emits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Collections.Generic;

namespace Telrinia
{
    public class GachaSceneUiOverlaysController : MonoBehaviour
    {
        [SerializeField] public GameObject LoadingOverlayControllerGameObject;
        [SerializeField] public GameObject GodImageOverlayControllerGameObject;

        private static GachaSceneUiOverlaysController Find()
        {
            return UiCanvasController.Find().UIOverlays.GetComponent<GachaSceneUiOverlaysController>();
        }

        /// <summary>
        /// With the defaults this is a blocking overlay with an indicator. GachaSceneController
        /// passes (true, false, false) to block input only.
        /// </summary>
        public static void ShowLoading(bool screenLock = true, bool dimBackground = false, bool showIndicator = true)
        {
            var overlayController = Find();
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            HideAllChildren();
            overlayController.LoadingOverlayControllerGameObject.GetComponent<LoadingOverlayController>().Show(screenLock, dimBackground, showIndicator);
        }

        /// <summary>
        /// Same as ShowGodImage but with tutorial defaults: no animation time and a tap delay of 2
        /// instead of animation time 1 and no delay.
        /// </summary>
        public static IObservable<bool> ShowGodImageForTutorial(String text, float animationTime = 0f, float tapDelayTime = 2f)
        {
            return ShowGodImage(text, animationTime, tapDelayTime);
        }

        /// <summary>
        /// List variant with tutorial defaults of 2 for both animation time and tap delay.
        /// GachaSceneController uses it to show two messages in sequence.
        /// </summary>
        public static IObservable<bool> ShowGodImageForTutorial(List<String> textList, float animationTime = 2f, float tapDelayTime = 2f)
        {
            return ShowGodImage(textList, animationTime, tapDelayTime);
        }

        public static IObservable<bool> ShowGodImage(String text, float animationTime = 1f, float tapDelayTime = 0f)
        {
            var overlayController = Find();
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            HideAllChildren();
            return overlayController.GodImageOverlayControllerGameObject.GetComponent<GodImageCanvasController>().Show(text, animationTime, tapDelayTime);
        }

        public static IObservable<bool> ShowGodImage(List<String> textList, float animationTime = 1f, float tapDelayTime = 0f)
        {
            var overlayController = Find();
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            HideAllChildren();
            return overlayController.GodImageOverlayControllerGameObject.GetComponent<GodImageCanvasController>().Show(textList, animationTime, tapDelayTime);
        }

        /// <summary>
        /// Hides both children but not the canvas. Show methods call it so that switching overlays
        /// never leaves the previous one on screen.
        /// </summary>
        private static void HideAllChildren()
        {
            var overlayController = Find();
            overlayController.LoadingOverlayControllerGameObject.GetComponent<LoadingOverlayController>().Hide();
            overlayController.GodImageOverlayControllerGameObject.GetComponent<GodImageCanvasController>().Hide();
        }

        /// <summary>
        /// Hides only the loading child and leaves the canvas and the guide image untouched, so a
        /// guide shown after loading stays visible.
        /// </summary>
        public static void HideLoading()
        {
            var overlayController = Find();
            overlayController.LoadingOverlayControllerGameObject.GetComponent<LoadingOverlayController>().Hide();
        }

    }
}

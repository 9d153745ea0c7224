/*
 * Static helpers that show and hide the item shop's loading overlay. They find this component on
 * the UI canvas's overlays object on every call instead of keeping a reference. ShowLoading shows
 * the overlays canvas, hides the loading overlay, then shows it with the requested options.
 * HideLoading only hides the loading overlay and leaves the overlays canvas shown.
 */
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Telrinia
{
    public class ItemShopSceneUiOverlaysController : MonoBehaviour
    {
        public GameObject LoadingOverlayControllerGameObject;
        
        /// <summary>
        /// Returns null if either the canvas controller or its UIOverlays object cannot be found.
        /// </summary>
        private static ItemShopSceneUiOverlaysController Find()
        {
            var uiCanvasController = UiCanvasController.Find();
            if (uiCanvasController == null)
            {
                return null;
            }

            var uiOverlays = uiCanvasController.UIOverlays;
            if (uiOverlays == null)
            {
                return null;
            }

            return uiOverlays.GetComponent<ItemShopSceneUiOverlaysController>();
        }

        private static LoadingOverlayController FindLoadingOverlayController()
        {
            return Find().LoadingOverlayControllerGameObject.GetComponent<LoadingOverlayController>();
        }

        public static void ShowLoading(bool screenLock = true, bool dimBackground = false, bool showIndicator = true)
        {
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            // Hiding first means every Show starts from a hidden overlay, whatever state an
            // earlier call left it in.
            HideAllChildren();
            FindLoadingOverlayController().Show(screenLock, dimBackground, showIndicator);
        }

        private static void HideAllChildren()
        {
            FindLoadingOverlayController().Hide();
        }

        public static void HideLoading()
        {
            FindLoadingOverlayController().Hide();
        }
    }
}

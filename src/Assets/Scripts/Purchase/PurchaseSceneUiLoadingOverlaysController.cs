/*
 * Static helpers that find the loading overlay through the UI canvas and show or hide it. Each
 * call looks the components up again rather than caching them, so the canvas and its overlay
 * children must exist whenever these methods run. ShowLoading hides the overlay before showing it
 * with the requested screen-lock, dimming and indicator options.
 */
namespace Telrinia
{
    public class PurchaseSceneUiLoadingOverlaysController : UnityEngine.MonoBehaviour
    {
        public UnityEngine.GameObject LoadingOverlayControllerGameObject;

        private static PurchaseSceneUiLoadingOverlaysController Find()
        {
            return UiCanvasController.Find().UILoadingOverlays.GetComponent<PurchaseSceneUiLoadingOverlaysController>();
        }

        private static LoadingOverlayController FindLoadingOverlayController()
        {
            return Find().LoadingOverlayControllerGameObject.GetComponent<LoadingOverlayController>();
        }

        /// <summary>
        /// When visible is false, the other three arguments are ignored.
        /// </summary>
        public static void SetLoadingVisible(bool visible, bool screenLock = true, bool dimBackground = false,
            bool showIndicator = true)
        {
            if (visible)
            {
                ShowLoading(screenLock, dimBackground, showIndicator);
            }
            else
            {
                HideLoading();
            }
        }

        public static void ShowLoading(bool screenLock = true, bool dimBackground = false, bool showIndicator = true)
        {
            HideAllChildren();
            FindLoadingOverlayController().Show(screenLock, dimBackground, showIndicator);
        }

        public static void HideLoading()
        {
            FindLoadingOverlayController().Hide();
        }

        /// <summary>
        /// Hides only the loading overlay, which is this controller's one child controller, so
        /// ShowLoading starts from a hidden state.
        /// </summary>
        private static void HideAllChildren()
        {
            HideLoading();
        }
    }
}

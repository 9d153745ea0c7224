/*
 * Loading overlay facade for the entry scene. ShowLoading shows the overlay canvas, resets the
 * loading child and shows it blocking. Hide hides the whole overlay canvas rather than only the
 * loading child.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class GameEntrySceneUiOverlaysController : MonoBehaviour
    {

        [SerializeField] public GameObject LoadingOverlayControllerGameObject;

        private static GameEntrySceneUiOverlaysController Find()
        {
            return UiCanvasController.Find().UIOverlays.GetComponent<GameEntrySceneUiOverlaysController>();
        }

        public static void ShowLoading()
        {
            var overlayController = Find();
            UiCanvasController.Find().UIOverlaysController.ShowCanvas();
            HideAllChildren();
            // Show(true) passes only the first argument, so the other LoadingOverlayController
            // options keep their defaults.
            overlayController.LoadingOverlayControllerGameObject.GetComponent<LoadingOverlayController>().Show(true);
        }

        private static void HideAllChildren()
        {
            var overlayController = Find();
            overlayController.LoadingOverlayControllerGameObject.GetComponent<LoadingOverlayController>().Hide();
        }

        public static void Hide()
        {
            UiCanvasController.Find().UIOverlaysController.HideCanvas();
        }
    }
}

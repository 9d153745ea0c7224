/*
 * Owns the alert canvas. Configure binds the canvas to the main camera and looks up its panel and
 * dim background. Show and Hide toggle the whole canvas, and each Show also sets the background's
 * alpha. Configure must run before Show, since SetDim uses the image Configure finds.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;

namespace Telrinia
{
    public class AlertCanvasController : MonoBehaviour
    {
        // UI
        [HideInInspector] public AlertCanvasPanelController AlertCanvasPanelController;
        [HideInInspector] public Image DimImage;
        [HideInInspector] public ObservableEventTrigger DimImageEventTrigger;

        public void Configure()
        {
            var canvas = GetComponent<Canvas>();
            canvas.worldCamera = Camera.main;
            // PanelController
            AlertCanvasPanelController = gameObject.GetComponentInChildren<AlertCanvasPanelController>();
            // BgImage
            var dimImageObject = gameObject.transform.Find("BackgroundImage").gameObject;
            DimImage = dimImageObject.GetComponent<Image>();
            DimImageEventTrigger = dimImageObject.GetComponent<ObservableEventTrigger>();
        }

        public void Show(bool dimBackground)
        {
            gameObject.SetActive(true);
            SetDim(dimBackground);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void SetDim(bool dimBackground)
        {
            // Alpha 100 out of 255 gives a partly dark overlay. An alpha of 0 leaves the image
            // fully transparent, but it stays in place.
            DimImage.color = new Color32(0, 0, 0, (byte) (dimBackground ? 100 : 0));
        }
    }
}

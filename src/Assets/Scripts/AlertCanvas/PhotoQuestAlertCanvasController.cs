/*
 * Wires up the photo quest alert canvas at runtime and toggles its visibility and background dim.
 * Configure must run before Show, because the panel, the dim image and its click trigger are found
 * then rather than set in the inspector.
 */
using UnityEngine;
using UniRx.Triggers;
using JetBrains.Annotations;
using UnityEngine.UI;

namespace Telrinia
{
    public class PhotoQuestAlertCanvasController : MonoBehaviour
    {
        [HideInInspector] public PhotoQuestAlertCanvasPanelController PhotoQuestAlertCanvasPanelController;
        [HideInInspector] public Image DimImage;
        [HideInInspector] public ObservableEventTrigger DimImageEventTrigger;

        public void Configure()
        {
            var canvas = GetComponent<Canvas>();
            canvas.worldCamera = Camera.main;

            PhotoQuestAlertCanvasPanelController = gameObject.GetComponentInChildren<PhotoQuestAlertCanvasPanelController>();

            // transform.Find looks for a direct child named BackgroundImage. That one object
            // supplies both the dim color and the tap trigger.
            var backgroundImageGameObject = gameObject.transform.Find("BackgroundImage").gameObject;
            DimImage = backgroundImageGameObject.GetComponent<Image>();
            DimImageEventTrigger = backgroundImageGameObject.GetComponent<ObservableEventTrigger>();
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
            // Alpha 100 of 255 gives a partial black dim, and 0 leaves the image fully
            // transparent.
            DimImage.color = new Color32(0, 0, 0, (byte) (dimBackground ? 100 : 0));
        }
    }
}

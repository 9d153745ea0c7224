/*
 * Holds the item alert canvas, with three alert panels found as AlertPanel, DoneAlertPanel and
 * NeedsChargeAlertPanel, plus a backdrop image. Configure must run first: it binds the canvas to
 * the main camera, finds the panels and backdrop by child name, and configures each panel. Show
 * and Hide then toggle the whole canvas.
 */
using UnityEngine;
using JetBrains.Annotations;
using Telrinia;
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;

namespace  Telrinia {
    public class ItemAlertCanvasController : MonoBehaviour
    {
        /// <summary>
        /// Hidden in the inspector because Configure assigns it from the hierarchy.
        /// </summary>
        [HideInInspector]
        public ItemAlertCanvasPanelController ItemAlertCanvasPanelController;

        [HideInInspector]
        public ItemAlertCanvasPanelController ItemDoneAlertCanvasPanelController;

        [HideInInspector]
        public ItemAlertCanvasPanelController ItemNeedsChargeAlertCanvasPanelController;

        [HideInInspector]
        public Image DimImage;
        [HideInInspector]
        public ObservableEventTrigger DimImageEventTrigger;

        /// <summary>
        /// 設定
        /// </summary>
        public void Configure()
        {
            var cvs = GetComponent<Canvas>();
            // Binds the canvas to whichever camera carries the MainCamera tag at call time.
            cvs.worldCamera = Camera.main;

            // Transform.Find returns null for a missing child, so a renamed panel makes Configure
            // throw here.
            ItemAlertCanvasPanelController = gameObject.transform.Find("AlertPanel").GetComponent<ItemAlertCanvasPanelController>();
            ItemDoneAlertCanvasPanelController = gameObject.transform.Find("DoneAlertPanel").GetComponent<ItemAlertCanvasPanelController>();
            ItemNeedsChargeAlertCanvasPanelController = gameObject.transform.Find("NeedsChargeAlertPanel").GetComponent<ItemAlertCanvasPanelController>();
            // Each panel finds its own children here; this must happen before that panel's Start
            // runs, or its buttons stay unwired.
            ItemAlertCanvasPanelController.Configure();
            ItemDoneAlertCanvasPanelController.Configure();
            ItemNeedsChargeAlertCanvasPanelController.Configure();

            // The backdrop must be a direct child named BackgroundImage with both an Image and an
            // ObservableEventTrigger.
            var bgGameObject = gameObject.transform.Find("BackgroundImage").gameObject;
            DimImage = bgGameObject.GetComponent<Image>();
            DimImageEventTrigger = bgGameObject.GetComponent<ObservableEventTrigger>();
        }

        public void Show(bool dimBackground)
        {
            gameObject.SetActive(true);
            // SetDim uses DimImage, so Configure must have run before Show.
            SetDim(dimBackground);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void SetDim(bool dimBackground)
        {
            // Alpha is 100 of 255, lighter than the 180 used by the dialog backdrop.
            DimImage.color = new Color32(0, 0, 0, (byte)(dimBackground ? 100 : 0));
        }
    }
}

using UnityEngine;

namespace Telrinia
{
    public class UiCanvasController : MonoBehaviour
    {
        public GameObject UIs;
        public GameObject UIPopups;
        public GameObject UIOverlays;
        public GameObject UILoadingOverlays;
        public GameObject UITermAgreementPopups;

        /// <summary>
        /// Null when UIOverlays is unassigned. GetComponent runs on every access.
        /// </summary>
        public UIOverlaysController UIOverlaysController =>
            UIOverlays != null ? UIOverlays.GetComponent<UIOverlaysController>() : null;

        public static UiCanvasController Find()
        {
            // Needs a root-level object named UICanvas.
            return GameObject.Find("/UICanvas").GetComponent<UiCanvasController>();
        }
    }
}

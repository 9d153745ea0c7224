/*
 * Places a tutorial arrow at an anchored position and shows it, or hides it.
 */
using UnityEngine;

namespace OverlayInterface
{
    public interface ITutorialArrowOverlay
    {
        void Show(float x, float y);

        void Hide();
    }
}

namespace Telrinia
{
    public class TutorialArrowOverlayController : MonoBehaviour, OverlayInterface.ITutorialArrowOverlay,
        OverlayInterface.IUIOverlays
    {
        public void Show(float x, float y)
        {
            // anchoredPosition is measured from the RectTransform's anchors, so the meaning of x
            // and y depends on how the object is anchored.
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}

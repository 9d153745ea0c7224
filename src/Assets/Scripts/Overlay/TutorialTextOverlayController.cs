/*
 * Shows tutorial text at an anchored position, or hides it. The text is written to the Text
 * component on a separate child object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OverlayInterface
{
    public interface ITutorialTextOverlay
    {
        void Show(string text, float x, float y);

        void Hide();
    }
}

namespace Telrinia
{
    public class TutorialTextOverlayController : MonoBehaviour, OverlayInterface.ITutorialTextOverlay,
        OverlayInterface.IUIOverlays
    {
        public GameObject TextGameObject;

        private Text TextComponent
        {
            // TextGameObject must carry a Text component, since this property looks it up on every
            // access.
            get { return TextGameObject.GetComponent<Text>(); }
        }

        public void Show(string text, float x, float y)
        {
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
            this.gameObject.SetActive(true);
            this.TextComponent.text = text;
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}

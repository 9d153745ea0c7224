/*
 * Sets the overlay background for a loading state. With a screen lock it is active, black at alpha
 * 100 when dimmed or transparent otherwise. Without a lock it is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class OverlayBackgroundController : MonoBehaviour
    {
        private Image BackgroundImage
        {
            get { return GetComponent<Image>(); }
        }

        public void Configure(bool screenLock, bool dimBackground)
        {
            if (screenLock)
            {
                gameObject.SetActive(true);
                BackgroundImage.color = new Color32(0, 0, 0, (byte) (dimBackground ? 100 : 0));
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}

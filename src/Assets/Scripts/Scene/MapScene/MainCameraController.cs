/*
 * Widens the orthographic camera on screens narrower than the reference ratio; e.g. a reference of
 * 0.5625 and a screen of 0.5 give a ratio of 0.8889, which scales the size by 1.125, while wider
 * screens keep the scene's size.
 */
using UnityEngine;

namespace Telrinia
{
    public class MainCameraController : MonoBehaviour
    {
        private void Awake()
        {
            var referenceAspectRatio = CanvasScalerConstants.ReferenceResolutionHeightToWidthRatio;
            var screenAspectRatio = (float) Screen.width / Screen.height;
            if (screenAspectRatio < referenceAspectRatio)
            {
                var ratio = screenAspectRatio / referenceAspectRatio;
                Camera.main.orthographicSize *= 1f / ratio;
            }
        }
    }
}

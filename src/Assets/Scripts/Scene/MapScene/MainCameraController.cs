using UnityEngine;

namespace Telrinia
{
    public class MainCameraController : MonoBehaviour
    {
        private void Awake()
        {
            var orignDisplayAry = CanvasScalerConstants.ReferenceResolutionHeightToWidthRatio;
            var nowDisplayAryWidth = (float) Screen.width / (float) Screen.height;
            if (nowDisplayAryWidth < orignDisplayAry)
            {
                var ratio = nowDisplayAryWidth / orignDisplayAry;
                Camera.main.orthographicSize *= 1f / ratio;
            }
        }
    }
}

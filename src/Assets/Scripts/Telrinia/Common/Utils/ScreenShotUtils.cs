/*
 * Captures camera output for screenshots in two steps: first a camera renders once into a new
 * RenderTexture, then a region of that RenderTexture is copied into a Texture2D.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia {

    public static class ScreenShotUtils {

        /// <summary>
        /// ReadPixels reads from whatever RenderTexture is active, so the target is made active
        /// first and then reset to null, which returns reads to the screen.
        /// </summary>
        public static Texture2D GetTexture2dOnRenderTexture(RenderTexture targetRenderTexture, Rect cameraRect) {
            var tex2d = new Texture2D((int)cameraRect.width, (int)cameraRect.height, TextureFormat.RGB24, false);
            RenderTexture.active = targetRenderTexture;
            tex2d.ReadPixels(new Rect(0, 0, (int)cameraRect.width, (int)cameraRect.height), 0, 0);
            RenderTexture.active = null;
            return tex2d;
        }

        public static RenderTexture GetRenderedTextureOnCamera(Camera targetCamera, Rect cameraRect) {
            // The new RenderTexture has a 24-bit depth buffer. The caller owns it and must destroy
            // it.
            var targetRenderTexture = new RenderTexture((int)cameraRect.width, (int)cameraRect.height, 24);
            targetCamera.targetTexture = targetRenderTexture;
            targetCamera.Render();
            // Detaching the target texture after the single Render call lets the camera draw to
            // the screen again.
            targetCamera.targetTexture = null;
            return targetRenderTexture;
        }
    }
}

/*
 * Takes a photo of the screen area covered by a RectTransform and saves it as a PNG in the
 * screenshots folder, returning the file path. The UI, the power stone, the HP bars, the speech
 * bubbles and the photo frame are hidden while the camera renders once, then shown again. The full
 * capture is then cropped to the rectangle, written to disk, and each temporary texture is
 * destroyed. The hide, render and restore steps must stay in this order, or the hidden objects
 * will appear in the photo.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia {

    public static class TakePhotoUtils {

        public static string TakeScreenPhoto(Camera targetCamera, RectTransform targetRectTransform, GameObject photoFrameObject) {
            Rect cameraRect = targetCamera.pixelRect;
            Vector3[] corners = new Vector3[4];
            targetRectTransform.GetWorldCorners(corners);
            // Corners 0 and 2 are the bottom-left and top-right world corners. Converting them to
            // screen points gives the crop rectangle in pixels.
            Vector3 start = targetCamera.WorldToScreenPoint(corners[0]);
            Vector3 end = targetCamera.WorldToScreenPoint(corners[2]);
            Rect rect = Rect.MinMaxRect(start.x, start.y, end.x, end.y);

            GameObject UIs = RoomSceneComponentsController.FindUIsGameObject();
            GameObject powerstone = RoomSceneComponentsController.FindPowerStoneGameObject();
            // The power stone's visibility is saved so it can be restored as it was. The UI,
            // frame, HP bars and speech bubbles are all set active again afterwards.
            bool powerstoneActive = powerstone.activeSelf;
            var hpBars = RoomSceneComponentsController.FindHPBars();
            var fukidashis = RoomSceneComponentsController.FindCharacterFukidashis();
            photoFrameObject.SetActive(false);
            UIs.SetActive(false);
            powerstone.SetActive(false);
            hpBars.ForEach(((int cnt, GameObject hpBar) => {
                hpBar.SetActive(false);
            }));
            fukidashis.ForEach(((int cnt, GameObject fukidashi) => {
                fukidashi.SetActive(false);
            }));

            // mainCameraの射影行列を基づいて描画されたデータが格納されたRenderTexture
            RenderTexture cameraRenderedTexture = ScreenShotUtils.GetRenderedTextureOnCamera(targetCamera, cameraRect);
            // 上のRenderTextureが撮影された時のスクリーン座標が[位置と大きさ]で入っているテクスチャー
            Texture2D screenSizeTexture = ScreenShotUtils.GetTexture2dOnRenderTexture(cameraRenderedTexture, cameraRect);

            powerstone.SetActive(powerstoneActive);
            UIs.SetActive(true);
            photoFrameObject.SetActive(true);
            hpBars.ForEach(((int cnt, GameObject hpBar) => {
                hpBar.SetActive(true);
            }));
            fukidashis.ForEach(((int cnt, GameObject fukidashi) => {
                fukidashi.SetActive(true);
            }));

            // Once the pixels are in screenSizeTexture the RenderTexture is no longer needed, so
            // it is destroyed here.
            Object.Destroy(cameraRenderedTexture);

            Texture2D clippedTexture = ImageUtils.GetClippedTexture2D(screenSizeTexture, rect);
            Object.Destroy(screenSizeTexture);

            // The file name holds the crop size with fractions truncated, for example 300.6 x
            // 200.2 gives "300x200".
            string outputPath = LocalFileUtils.WriteScreenShotTexture2D(((int)rect.width).ToString(), ((int)rect.height).ToString(), clippedTexture);
            Object.Destroy(clippedTexture);
            return outputPath;
        }
    }
}

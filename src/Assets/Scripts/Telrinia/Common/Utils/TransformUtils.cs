/*
 * Converts between RectTransform, screen and world coordinates for UI placement and dragging. One
 * group measures how far a rectangle's top edge sits below the top of the device area and returns
 * that gap as a fraction of the area's height. Another group moves a local point by a pointer's
 * drag delta by going from local to world to screen, adding the delta, and mapping back. Every
 * conversion uses Camera.main, so the scene needs a main camera.
 */
using UnityEngine;

namespace Telrinia {
    public static class TransformUtils {

        public static float GetNormalizedTopYOfOnDeviceOf(RectTransform rectTransform) {
            Rect worldRect = GetWorldRectOf(rectTransform);
            return GetNormalizedTopYOfOnDeviceOfRect(worldRect);
        }

        /// <summary>
        /// Returns the gap between the world area's top edge and the rectangle's top edge as a
        /// fraction of the area's height. For example, an area 10 high with top 5 and a rectangle
        /// top of 3 gives 2 / 10 = 0.2. Returns 0 if the rectangle reaches or passes the top, and
        /// also returns 0, after reporting a failure, if the gap is larger than the height.
        /// </summary>
        public static float GetNormalizedTopYOfOnDeviceOfRect(Rect worldRect) {
            Rect screenRect = GetWorldRect();
            float topYDiff = screenRect.yMax - worldRect.yMax;

            if (topYDiff <= 0f) {
                return 0f;
            }
            if (screenRect.height < 0f || topYDiff < 0f || screenRect.height < topYDiff) {
                AssertUtils.Failure("TransformUtils.GetNormalizedTopYOfOnDevice");
                return 0f;
            }
            return topYDiff / screenRect.height;
        }

        /// <summary>
        /// GetWorldCorners fills the corners clockwise from bottom-left, so indices 0 and 2 give
        /// the min and max corners.
        /// </summary>
        public static Rect GetWorldRectOf(RectTransform rectTransform) {
            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            var leftBottom = corners[0];
            var rightTop = corners[2];
            return Rect.MinMaxRect(leftBottom.x, leftBottom.y, rightTop.x, rightTop.y);
        }

        /// <summary>
        /// The result is relative to the given RectTransform's pivot and is computed through
        /// Camera.main.
        /// </summary>
        public static Vector2 GetLocal2DPointFromScreen2DPoint(Vector2 screenPosition, RectTransform objectLocatedRectTransform) {
            Vector2 localPosition = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(objectLocatedRectTransform, screenPosition, Camera.main, out localPosition);
            return localPosition;
        }

        /// <summary>
        /// Converts the local point to world space and then to screen space, adds the pointer's
        /// delta for this event in pixels, and maps the result back into the same RectTransform's
        /// local space.
        /// </summary>
        public static Vector2 GetDeltaMovedLocal2DPoint(Vector3 localPosition, UnityEngine.EventSystems.PointerEventData eventData, RectTransform screenRectTransform) {
            Vector3 worldPosition = screenRectTransform.TransformPoint(localPosition);
            Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, worldPosition);
            Vector2 moveToScreenPosition = screenPosition + eventData.delta;
            return TransformUtils.GetLocal2DPointFromScreen2DPoint(moveToScreenPosition, screenRectTransform);
        }

        public static Vector2 GetDeltaMovedWorld2DPoint(Vector3 localPosition, UnityEngine.EventSystems.PointerEventData eventData, RectTransform screenRectTransform) {
            Vector2 moveToLocalPosition = TransformUtils.GetDeltaMovedLocal2DPoint(localPosition, eventData, screenRectTransform);
            return screenRectTransform.TransformPoint(moveToLocalPosition);
        }

        public static Rect GetScreenRect() {
            // The width comes from the screen height times the reference aspect ratio, so it
            // follows the canvas scaler's reference shape rather than the physical screen width.
            float width = Screen.height * CanvasScalerConstants.ReferenceResolutionHeightToWidthRatio;
            float height = Screen.height;
            return new Rect().SetSizeAndCenter(new Vector2(width, height), Vector2.zero);
        }

        // WPS上のデバイスサイズ
        public static Rect GetWorldRect() {
            // The screen-sized rect is passed to SetSizeAndCenter with a centre of Vector2.zero.
            // Its min and max corners are then converted to world points, and the absolute
            // differences give the world width and height.
            Rect screenRect = GetScreenRect();
            Vector3 min = Camera.main.ScreenToWorldPoint(screenRect.min);
            Vector3 max = Camera.main.ScreenToWorldPoint(screenRect.max);
            return new Rect().SetSizeAndCenter(new Vector2(Mathf.Abs(max.x - min.x), Mathf.Abs(max.y - min.y)), Vector2.zero);
        }
    }
}

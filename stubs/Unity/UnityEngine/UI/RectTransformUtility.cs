// Stand-in for Unity's UnityEngine.RectTransformUtility: conversions between screen points and UI rectangles.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // Screen point of a world point as seen by the camera; without a camera (an overlay canvas) world = screen.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            var screen = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(screen.x, screen.y);
        }

        // The point of the rectangle's plane under a screen point, in the rectangle's local coordinates.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null)
            {
                return false;
            }
            var origin = rect.TransformPoint(Vector3.zero);
            Vector3 world;
            if (cam == null)
            {
                world = new Vector3(screenPoint.x, screenPoint.y, origin.z);
            }
            else
            {
                var depth = origin.z - cam.transform.position.z;
                world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
            }

            // Solve world = origin + x * axisX + y * axisY in the rectangle's plane (its local x and y axes in world space).
            var axisX = rect.TransformPoint(Vector3.right) - origin;
            var axisY = rect.TransformPoint(Vector3.up) - origin;
            var d = world - origin;
            var det = axisX.x * axisY.y - axisX.y * axisY.x;
            if (Mathf.Abs(det) < 1e-12f)
            {
                return false;
            }
            localPoint = new Vector2(
                (d.x * axisY.y - d.y * axisY.x) / det,
                (axisX.x * d.y - axisX.y * d.x) / det);
            return true;
        }
    }
}

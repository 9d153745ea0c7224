// Stand-in for Unity's UnityEngine.Camera (orthographic, looking down +z, no rotation), Ray and Input.mousePosition.
// Rendering draws nothing: Render() clears the target texture to blank pixels.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The enabled camera tagged "MainCamera"; every scene holds one, so one is made if none is live.
        public static Camera main
        {
            get
            {
                foreach (Camera c in UnityStandIn.Engine.FindComponents(typeof(Camera)))
                {
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                // Unity's Camera.main gives null when no camera qualifies; this stub makes a
                // camera instead.
                var go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                go.transform.position = new Vector3(0f, 0f, -10f);
                return go.AddComponent<Camera>();
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public Rect pixelRect => new Rect(0f, 0f, pixelWidth, pixelHeight);
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        float HalfHeight => orthographicSize;
        float HalfWidth => orthographicSize * aspect;

        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.Clear(Color.clear);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(
                (position.x - eye.x) / (2f * HalfWidth) + 0.5f,
                (position.y - eye.y) / (2f * HalfHeight) + 0.5f,
                position.z - eye.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(
                eye.x + (position.x - 0.5f) * 2f * HalfWidth,
                eye.y + (position.y - 0.5f) * 2f * HalfHeight,
                eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        /// <summary>
        /// The setter keeps the value as given, whereas Unity normalizes a direction assigned to an
        /// existing ray, just as this constructor does.
        /// </summary>
        public Vector3 direction { get; set; }
    }

    // The pointer of the device; the test helpers that deliver taps and drags move it.
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }
}

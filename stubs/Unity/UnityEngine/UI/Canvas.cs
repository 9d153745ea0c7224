// Stand-in for Unity's UnityEngine.Canvas: the root of a UI tree; worldCamera is the camera it is drawn for.
// A root canvas drawn for a camera (Screen Space - Camera) lays itself over that camera's view, as Unity drives its
// RectTransform: the size is the camera's pixel size (the game's CanvasScaler reference resolution is the screen's, so
// the scale factor is 1), it stands planeDistance in front of the camera, and one canvas unit is one screen pixel.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        private const float PlaneDistance = 100f;
        private Camera _worldCamera;

        public Camera worldCamera
        {
            get { return _worldCamera; }
            set
            {
                _worldCamera = value;
                FitToCamera();
            }
        }

        private void OnEnable()
        {
            FitToCamera();
        }

        private void LateUpdate()
        {
            FitToCamera();
        }

        private void FitToCamera()
        {
            var rect = transform as RectTransform;
            if (_worldCamera == null || rect == null || (transform.parent != null && transform.parent.GetComponentInParent<Canvas>() != null))
            {
                return;
            }
            var eye = _worldCamera.transform;
            var unit = 2f * _worldCamera.orthographicSize / _worldCamera.pixelHeight;
            rect.sizeDelta = new Vector2(_worldCamera.pixelWidth, _worldCamera.pixelHeight);
            rect.position = eye.position + Vector3.forward * PlaneDistance;
            rect.rotation = eye.rotation;
            var parentScale = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
            rect.localScale = new Vector3(unit / parentScale.x, unit / parentScale.y, unit / parentScale.z);
        }
    }
}

// Stand-in for Unity's UnityEngine.Canvas: the root of a UI tree; worldCamera is the camera it is drawn for.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}

// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData: what the event system tells a handler about a pointer.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        // Screen position of the pointer now.
        public Vector2 position { get; set; }

        // Screen movement since the previous event of this pointer.
        public Vector2 delta { get; set; }

        // Screen position where the pointer went down.
        public Vector2 pressPosition { get; set; }

        // True between the begin-drag and the end-drag events.
        public bool dragging { get; set; }
    }
}

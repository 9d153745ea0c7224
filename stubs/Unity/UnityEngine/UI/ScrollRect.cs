// Stand-in for Unity's UnityEngine.UI.ScrollRect: keeps the scroll position (0..1 on each axis, y = 1 at the top)
// and moves it, and the content, with the player's drags. The scene file links the content and gives it a layout
// group and a size fitter; when no code set the content, it is the view's child that holds the items, sized as a row
// of them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private Vector2 _normalizedPosition = new Vector2(0f, 1f);
        private RectTransform _content;
        private bool _contentFromScene;

        // The scrolled content. Without it, or when it fits in the view, drags do not scroll.
        public RectTransform content
        {
            get
            {
                if (_content == null)
                {
                    _content = SceneContent();
                    _contentFromScene = _content != null;
                }
                return _content;
            }
            set
            {
                _content = value;
                _contentFromScene = false;
            }
        }

        public Vector2 normalizedPosition
        {
            get { return _normalizedPosition; }
            set
            {
                _normalizedPosition = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                PlaceContent();
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return _normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, _normalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return _normalizedPosition.y; }
            set { normalizedPosition = new Vector2(_normalizedPosition.x, value); }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive())
            {
                return;
            }
            var extent = ScrollExtent();
            var position = _normalizedPosition;
            // The content follows the finger: dragging left shows what lies to the right.
            if (extent.x > 0f)
            {
                position.x -= eventData.delta.x / extent.x;
            }
            if (extent.y > 0f)
            {
                position.y -= eventData.delta.y / extent.y;
            }
            normalizedPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        // How far the content can move on each axis: its size beyond the view's.
        private Vector2 ScrollExtent()
        {
            if (content == null)
            {
                return Vector2.zero;
            }
            var view = GetComponent<RectTransform>().rect.size;
            var size = _contentFromScene ? RowSize(content) : content.rect.size;
            return new Vector2(Mathf.Max(0f, size.x - view.x), Mathf.Max(0f, size.y - view.y));
        }

        // The first child of the view that holds items.
        private RectTransform SceneContent()
        {
            foreach (Transform child in transform)
            {
                if (child.childCount > 0 && child is RectTransform rect)
                {
                    return rect;
                }
            }
            return null;
        }

        // The items side by side, as the content's layout group and size fitter place them.
        private static Vector2 RowSize(RectTransform row)
        {
            var size = Vector2.zero;
            foreach (Transform item in row)
            {
                if (item is RectTransform rect && item.gameObject.activeSelf)
                {
                    size.x += rect.sizeDelta.x;
                    size.y = Mathf.Max(size.y, rect.sizeDelta.y);
                }
            }
            return size;
        }

        private void PlaceContent()
        {
            if (content == null)
            {
                return;
            }
            var extent = ScrollExtent();
            content.anchoredPosition = new Vector2(
                -_normalizedPosition.x * extent.x,
                (1f - _normalizedPosition.y) * extent.y);
        }
    }
}

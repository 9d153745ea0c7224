/*
 * Lets the player drag the photo frame within its parent rect, clamping the frame's centre so the
 * whole frame stays inside.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrinia
{
	public class RoomScenePhotoCanvasPanelDragController : MonoBehaviour , IDragHandler
	{
		public GameObject parentRectGameObject;

		private Rect _parentRect;
		private Rect _limitRect;

		private void Start()
		{
			// Both sizes are read once in Start, so later resizing of the parent or the frame is
			// not reflected in the limits.
			_parentRect = parentRectGameObject.GetComponent<RectTransform>().rect;
			var selfRect = GetComponent<RectTransform>().rect;

			// The limits shrink the parent rect by half the frame size on each side. For example,
			// a parent 800 by 600 centred at the origin (x -400, y -300) and a frame 200 by 100
			// give an x range of -300 to 300 and a y range of -250 to 250.
			_limitRect = new Rect(	_parentRect.x + selfRect.width * 0.5f,
									_parentRect.y + selfRect.height * 0.5f,
									_parentRect.width - selfRect.width,
									_parentRect.height - selfRect.height);
		}

		public void OnDrag(PointerEventData eventData)
		{
			var rectTransform = GetComponent<RectTransform>();
			var dragPos = eventData.position;

			var dragLocalPos = Vector2.zero;
			// Converts the pointer's screen position into the parent's local coordinates before
			// clamping.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectGameObject.GetComponent<RectTransform>(),
																	dragPos,
																	Camera.main,
																	out dragLocalPos);

			rectTransform.anchoredPosition = new Vector2(	Mathf.Clamp(dragLocalPos.x, _limitRect.xMin, _limitRect.xMax),
															Mathf.Clamp(dragLocalPos.y, _limitRect.yMin, _limitRect.yMax));
		}
	}
}

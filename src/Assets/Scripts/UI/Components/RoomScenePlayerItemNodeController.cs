/*
 * One item in the item box, which can be tapped for details or dragged onto a character to use it.
 * Dragging moves the node out of the box into a temporary canvas under the drag canvas, hides the
 * box and makes the node follow the pointer. On release, the item is given to a character hit
 * under the pointer, and the temporary canvas and node are destroyed whatever the outcome.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrinia
{
	public class RoomScenePlayerItemNodeController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler ,IPointerClickHandler
	{
		public GameObject dragCanvas;
		public GameObject playerItemBox;

		public ItemEntity entity;

		public void OnPointerClick(PointerEventData eventData)
		{
			// Taps are ignored during the tutorial. Otherwise, when the detail dialog emits, the
			// box is toggled through ReverseVisible.
			if(TutorialModel.IsInTutorial())
			{
				return;
			}

			DialogPresentFacade.ShowRoomSceneItemDetailDialog(entity.CachedItemType, dimBackground: true)
							   .Subscribe(_ =>
				{
					playerItemBox.GetComponent<RoomScenePlayerItemBoxController>().ReverseVisible();
				});			
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if(TutorialModel.IsInTutorial())
			{
				TutorialModel.HookItemDrag();
			}

			// The node is wrapped in a new Canvas under the drag canvas so it renders on its own.
			// It is reparented before the box is hidden because Hide destroys the box's children,
			// and this node would be destroyed with them.
			var canvasObject = new GameObject();
			canvasObject.AddComponent<Canvas>();
			canvasObject.transform.SetParent(dragCanvas.transform, false);
			gameObject.transform.SetParent(canvasObject.transform, false);
			playerItemBox.SetActive(false);
		}

		public void OnDrag(PointerEventData eventData)
		{			
			var localPos = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(dragCanvas.GetComponent<RectTransform>(),
			                                                        eventData.position,
			                                                        Camera.main,
			                                                        out localPos);
			// The wrapper canvas sits under the drag canvas with no offset, so local coordinates
			// from the drag canvas can be used as the node's localPosition.
			gameObject.transform.localPosition = new Vector3(localPos.x, localPos.y, 0);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			// The ray comes from Input.mousePosition, not from eventData. Physics2D.Raycast then
			// picks the first 2D collider along it, and only a collider tagged Character counts.
			var screenRay = Camera.main.ScreenPointToRay(Input.mousePosition);

			var hit = Physics2D.Raycast(screenRay.origin, screenRay.direction);
			if (hit.collider && hit.collider.gameObject.tag == "Character")
			{
				var characterObject = hit.collider.gameObject;
				var model = characterObject.GetComponent<RoomSceneCharacterController>().entityModel;
				// The item leaves the player's inventory, by Id, only when the character accepts
				// it. On refusal, a dead or attacking character gets a different alert text.
				if (model.AddItem(entity))
				{
					EntityModelRepository.GetPlayerEntityModel().RemoveItem(entity.Id);
				}else
				{
					var alertString = "それはいらないようじゃな。おなじ種類のアイテムは再使用できるまでの時間がきまっておるぞ！";
					
					if(model.IsDead() || model.State == CharacterEntityState.ATTACKING)
					{
						alertString = "いまはそれどころじゃないようじゃぞ！";
					}

					AlertUtils.ShowYes(alertString, dimBackground: false)
							  .Take(1)
							  .Subscribe(type =>
								  {
									  // 特に無し
								  });
				}
			}
			
			// Both objects are destroyed on every release. An unused item stays in the inventory
			// and comes back when the box rebuilds on its next enable.
			Destroy(gameObject.transform.parent.gameObject);
			Destroy(gameObject);
		}
		
	}
}

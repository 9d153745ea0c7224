/*
 * Shows the player's items as draggable nodes in a box. The box rebuilds its nodes whenever it
 * becomes active and destroys them when hidden. Each node receives its item, the drag canvas and
 * this box, so it can hide the box or toggle it itself. Each node's sprite is filled in when that
 * item's sprite observable delivers it.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
	public class RoomScenePlayerItemBoxController : MonoBehaviour
	{
		public GameObject dragCanvas;
		public GameObject itemContent;
		public GameObject	 itemNodePrehab;
		public Button closeButton;

		private void Start()
		{
			CreateItemNodes();
			// Start builds the nodes once. Every later enable rebuilds them from the current item
			// list, so items used while the box was hidden do not reappear.
			this.OnEnableAsObservable()
				.Subscribe(_ => CreateItemNodes());

			ApplicationEventsController.DialogCloseEvent
									   .Subscribe(_ => Hide())
									   .AddTo(gameObject);

			closeButton.OnClickAsObservable()
					   .Subscribe(_ => ReverseVisible())
					   .AddTo(gameObject);
		}

		private void CreateItemNodes()
		{
			DestroyItemNodes();
			var items = EntityModelRepository.GetPlayerEntityModel().GetItems();
			foreach (var item in items)
			{
				// The prefab is placed under itemContent. DestroyItemNodes clears only that
				// parent's children, so nodes already moved out by a drag survive it.
				var node = Instantiate(itemNodePrehab, itemContent.transform, false);
				var itemNodeController = node.GetComponent<RoomScenePlayerItemNodeController>();
				itemNodeController.entity = item;
				itemNodeController.dragCanvas = dragCanvas;	
				itemNodeController.playerItemBox = gameObject;
				ItemModel.GetItemSpriteObservable(item.CachedItemType)
						 .Subscribe(sprite =>
								{
									node.GetComponentInChildren<Image>().sprite = sprite;
								});
			}
		}

		public void ReverseVisible()
		{
			if (gameObject.activeSelf)
			{
				Hide();				
			}
			else
			{
				ApplicationEventsController.PublishDialogCloseEvent();
				Show();
			}
			// This hook runs on every toggle, whether the box opens or closes. That includes
			// toggles from the close button and from an item's detail dialog.
			TutorialModel.HookPushItemButton();

		}

		private void Show()
		{
			gameObject.SetActive(true);
		}

		private void Hide()
		{
			gameObject.SetActive(false);
			DestroyItemNodes();
		}

		private void DestroyItemNodes()
		{
			foreach(Transform child in itemContent.transform)
			{
				Destroy(child.gameObject);
			}
		}
	}
}

/*
 * Maps each menu entry type to its sprite name and to whether it can be used at midnight, and
 * drives the panel that hosts the menu. The panel listens to the scroll view's click subject and
 * opens the matching scene, dialog or character home box. It hides itself when its close button is
 * pressed or the shared dialog-close event fires, and shows the ad banner only while it is active.
 * ReverseVisibility toggles the panel and, when opening it, first asks other dialogs to close.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
	public static class RoomSceneMenuItemTypeMethods
	{
		/// <summary>
		/// The scroll view's GetSprite looks these names up by exact match among the sprites loaded
		/// from UISprites/uiparts, so each name must match one of those sprites. An unlisted type
		/// fails the assertion.
		/// </summary>
		public static string GetSpriteName(this RoomSceneMenuItemType menuItemType)
		{
			switch (menuItemType)
			{
			case RoomSceneMenuItemType.GachaValue:
				return "gacha";
			case RoomSceneMenuItemType.ItemShopValue:
				return "shop";
			case RoomSceneMenuItemType.PlayerDataValue:
				return "user";
			case RoomSceneMenuItemType.AddKinghtValue:
				return "characteradd";
			case RoomSceneMenuItemType.PhotoBookValue:
				return "photoquest";
			case RoomSceneMenuItemType.AlbumValue:
				return "album";
			case RoomSceneMenuItemType.MapValue:
				return "stage";
			case RoomSceneMenuItemType.HelpValue:
				return "help";
			default:
				AssertUtils.Failure("RoomSceneMenuItemTypeMethods.GetSpriteName");
				return string.Empty;
			}
		}

		/// <summary>
		/// 遷移先が深夜帯に使用可能かの判定
		/// </summary>
		public static bool CanUseAtMidnight(this RoomSceneMenuItemType menuItemType)
		{
			// Only AddKinghtValue and MapValue return false. Nodes for those entries drop their
			// clicks while ApplicationModel.ShouldMidnight holds, and they are dimmed while the
			// room state is MIDNIGHT. An unlisted type asserts and counts as unavailable.
			switch (menuItemType)
			{
			case RoomSceneMenuItemType.GachaValue:
				return true;
			case RoomSceneMenuItemType.ItemShopValue:
				return true;
			case RoomSceneMenuItemType.PlayerDataValue:
				return true;
			case RoomSceneMenuItemType.AddKinghtValue:
				return false;
			case RoomSceneMenuItemType.PhotoBookValue:
				return true;
			case RoomSceneMenuItemType.AlbumValue:
				return true;
			case RoomSceneMenuItemType.MapValue:
				return false;
			case RoomSceneMenuItemType.HelpValue:
				return true;
			default:
				AssertUtils.Failure("RoomSceneMenuItemTypeMethods.CanUseAtMidnight");
				return false;
			}
		}
	}

	/// <summary>
	/// くろねこ部分のUIを制御する
	/// </summary>
	public class RoomSceneMenuPanelController : MonoBehaviour
	{
		private RoomSceneMenuScrollViewController _menuScrollViewController;
		
		public GameObject CloseButtonGameObject;

		private Button CloseButton => CloseButtonGameObject.GetComponent<Button>();

		private void Start()
		{
			// The scroll view must be on this object or an active child. Start runs only on first
			// activation, so if the panel begins inactive these subscriptions are created the
			// first time it is shown. AddTo ties each subscription to this object's lifetime.
			_menuScrollViewController = GetComponentInChildren<RoomSceneMenuScrollViewController>();

			_menuScrollViewController.MenuItemClickEvent.Subscribe(type =>
				{
					switch (type)
					{
					case RoomSceneMenuItemType.GachaValue:
						SceneUtils.GoGachaScene();
						break;

					case RoomSceneMenuItemType.ItemShopValue:
						SceneUtils.GoItemShopScene();
						break;

					case RoomSceneMenuItemType.PlayerDataValue:
						// Pending purchases are processed before the player detail dialog opens.
						// The dialog observable is subscribed with no handler, so its result is
						// ignored.
						AppPurchase.ProcessPendingPurchaseIfNeeds();
						DialogPresentFacade.ShowRoomScenePlayerDetailDialog(dimBackground: true)
						                   .Subscribe();
						break;

					case RoomSceneMenuItemType.AddKinghtValue:
						RoomSceneComponentsController.FindCharacterHomeBoxController().Show();
						break;

					case RoomSceneMenuItemType.PhotoBookValue:
						SceneUtils.GoPhotoQuestScene();
						break;

					case RoomSceneMenuItemType.AlbumValue:
						SceneUtils.GoAlbumScene();
						break;

					case RoomSceneMenuItemType.MapValue:
						SceneUtils.GoMapScene();
						break;

					case RoomSceneMenuItemType.HelpValue:
						SceneUtils.GoHelpScene();
						break;

					default:
						AssertUtils.Failure("_menuScrollViewController.MenuItemClickEvent.Subscribe");
						break;
					}
				})
				.AddTo(gameObject);
			
			CloseButton.OnClickAsObservable()
					   .Subscribe(_ => Hide())
					   .AddTo(gameObject);

			// Any panel that publishes the close event hides this one. The photo canvas and the
			// item box publish and listen the same way, so opening one of them closes the others.
			ApplicationEventsController.DialogCloseEvent.Subscribe(_ => Hide())
									   .AddTo(gameObject);
		}

		private void Hide()
		{
			gameObject.SetActive(false);
		}

		private void OnEnable()
		{
			// The banner follows the panel's active state. OnDisable also runs when the object is
			// destroyed, so the banner is hidden then too.
			AdSingletonModel.Instance().ShowBanner();
		}

		private void OnDisable()
		{
			AdSingletonModel.Instance().HideBanner();
		}

		private void Show()
		{
			gameObject.SetActive(true);
		}
		
		public void ReverseVisibility()
		{
			if (gameObject.activeSelf)
			{
				Hide();
			}
			else
			{
				// The event is published before Show. This panel also listens to it, so if the
				// event were handled after Show, the panel would hide itself again straight away.
				ApplicationEventsController.PublishDialogCloseEvent();
				Show();
			}
		}
	}
}

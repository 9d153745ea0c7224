/*
 * One menu button. Setup gives it a sprite, an entry type and the owning scroll view; it is called
 * right after instantiation, before Start subscribes. After that, the click handler forwards the
 * type to the scroll view, and a subscription to the room state dims entries that are restricted
 * at midnight.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
	/// <summary>
	/// くろねこ押した後のメニュー内の各項目
	/// </summary>
	public class RoomSceneMenuScrollViewNodeController : MonoBehaviour
	{
		/// <summary>
		/// Both fields stay null until Setup runs, and the click and state handlers ignore events
		/// until then.
		/// </summary>
		[CanBeNull] private RoomSceneMenuItemType? _menuItemType;
		[CanBeNull] private RoomSceneMenuScrollViewController _menuScrollViewController;

		public Button BackgroundButton;

		private void Start()
		{
			BackgroundButton.OnClickAsObservable()
							.Subscribe(_ =>
								{
									if (!_menuItemType.HasValue || _menuScrollViewController == null)
									{
										return;
									}

									// A click goes through when the entry is allowed at midnight,
									// or when it is not midnight now. Otherwise it is dropped
									// without any feedback.
									if (_menuItemType.Value.CanUseAtMidnight() ||
										!ApplicationModel.ShouldMidnight())
									{
										_menuScrollViewController.OnClickItem(_menuItemType.Value);
									}
								})
							.AddTo(gameObject);

			// 深夜の扱い
			EntityModelRepository.GetRoomEntityModel()
								 .StateRxProperty.ObserveOnMainThread()
								 .Subscribe(x =>
									 {
										 if (!_menuItemType.HasValue)
										 {
											 return;
										 }

										 if (_menuItemType.Value.CanUseAtMidnight())
										 {
											 GetComponent<Image>().color = new Color(1, 1, 1, 1f);
										 }
										 else
										 {
											 // Restricted entries are drawn at 0.5 alpha while the
											 // state is MIDNIGHT and at full alpha in any other
											 // state. Allowed entries are always drawn opaque.
											 var isTransparent = (x == RoomEntityState.MIDNIGHT);
											 GetComponent<Image>().color = new Color(1, 1, 1, isTransparent ? 0.5f : 1f);
										 }
									 })
								 .AddTo(gameObject);
		}

		public void Setup(RoomSceneMenuItemType menuItemType, RoomSceneMenuScrollViewController menuScrollViewController)
		{
			var image = GetComponent<Image>();
			image.sprite = menuScrollViewController.GetSprite(menuItemType.GetSpriteName());

			_menuItemType = menuItemType;
			_menuScrollViewController = menuScrollViewController;
		}
	}
}

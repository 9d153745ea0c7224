/*
 * Builds the menu's eight fixed entries and relays clicks outward. On Start it empties the content
 * panel and instantiates one button prefab per entry, in list order, handing each node its type
 * and this controller. Nodes call back through OnClickItem, which pushes the type into
 * MenuItemClickEvent for the panel to handle.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Telrinia
{
	/// <summary>
	/// くろねこ押した場合に表示されるメニュー
	/// </summary>
	public class RoomSceneMenuScrollViewController : MonoBehaviour
	{
		/// <summary>
		/// メニュー画像一覧
		/// </summary>
		private readonly List<RoomSceneMenuItemType> _itemList = new List<RoomSceneMenuItemType>
														   {
															   RoomSceneMenuItemType.GachaValue,
															   RoomSceneMenuItemType.ItemShopValue,
															   RoomSceneMenuItemType.PlayerDataValue,
															   RoomSceneMenuItemType.AddKinghtValue,
															   RoomSceneMenuItemType.PhotoBookValue,
															   RoomSceneMenuItemType.AlbumValue,
															   RoomSceneMenuItemType.MapValue,
															   RoomSceneMenuItemType.HelpValue,
														   };

		public Transform ContentPanel;

		public Subject<RoomSceneMenuItemType> MenuItemClickEvent = new Subject<RoomSceneMenuItemType>();

		private Sprite[] sprites;

		/// <summary>
		/// スプライトの呼びだし
		/// </summary>
		private void Awake()
		{
			// Loaded in Awake so the sprites exist before Start builds the nodes, whose Setup
			// reads them through GetSprite.
			sprites = Resources.LoadAll<Sprite>("UISprites/uiparts");
		}

		/// <summary>
		/// スプライトの検索
		/// </summary>
		/// <param name="spriteName">スプライトの名称</param>
		/// <returns>Spriteオブジェクト</returns>
		public Sprite GetSprite(string spriteName)
		{
			// Searches the array linearly for an exact name match. If no sprite matches it returns
			// null, and the node's image is given no sprite.
			return Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
		}

		private void Start()
		{
			RefreshDisplay();
		}

		private void RefreshDisplay()
		{
			RemoveNodes();
			AddNodes();
		}

		private void RemoveNodes()
		{
			// Each pass takes index 0, because SetParent(null) removes that child from the panel
			// and lowers childCount. Removed items are hidden and unparented, not destroyed.
			while (ContentPanel.childCount > 0)
			{
				var item = ContentPanel.transform.GetChild(0).gameObject;
				item.SetActive(false);
				item.transform.SetParent(null);
			}
		}

		public void OnClickItem(RoomSceneMenuItemType menuItemType)
		{
			MenuItemClickEvent.OnNext(menuItemType);
		}

		private void AddNodes()
		{
			_itemList.ForEach(type =>
				{
					var item = Instantiate(PrefabFactory.RoomSceneMenuButtonPrefab, ContentPanel);
					item.SetActive(true); // UI崩れ防止
					item.GetComponent<RoomSceneMenuScrollViewNodeController>().Setup(type, this);
				});
		}
	}
}

/*
 * Supplies the album's screenshot file list to a recycling scroll view and relays item clicks.
 * Start loads the list and initializes the scroll content, which then asks for DataCount, item
 * height and items by index. Nodes call OnClickItem, which pushes the clicked file onto
 * ItemClickEvent for subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;

namespace Telrinia
{
    
    public class AlbumSceneScrollViewController : MonoBehaviour, IRecyclableItemsScrollContentDataProvider {
    
        [SerializeField]
        private RecyclableItemsScrollContent scrollContent;
        [SerializeField]
        private AlbumSceneScrollViewNodeController itemPrefab;

        public Subject<string> ItemClickEvent = new Subject<string>();
        public void OnClickItem(string item)
        {
            ItemClickEvent.OnNext(item);
        }
        private List<string> _itemList;

        void Start()
        {
            // DataCount reads this list, so the scroll content must not query it before Start has
            // run.
            _itemList = LocalFileUtils.GetScreenShotFiles();

            this.scrollContent.Initialize(this);
        }

        // IRecyclableItemsScrollContentDataProviderの実装 -------
        public int DataCount { get { return this._itemList.Count; } }

        /// <summary>
        /// Every item reports the prefab's RectTransform height, whatever the index.
        /// </summary>
        public float GetItemScale(int index)
        {
            return this.itemPrefab.GetComponent<RectTransform>().sizeDelta.y;
        }

        public RectTransform GetItem(int index, RectTransform recyclableItem)
        {
            // A null argument means there is no spare item to reuse, so a new one is made from the
            // prefab. Otherwise the passed item is refilled with the file at index.
            if (null == recyclableItem)
            {
                recyclableItem = Instantiate(this.itemPrefab).GetComponent<RectTransform>();
            }

            var item = this._itemList[index];
            recyclableItem.GetComponent<AlbumSceneScrollViewNodeController>().Setup(item, index, this);
            return recyclableItem;
        }

    }
}

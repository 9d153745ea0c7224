/*
 * Supplies section data to a recyclable scroll content. Start loads the filtered section list and
 * the node prefab, then hands itself to ContentPanel.Initialize. The content reads the count, each
 * section's height and a view per index through this provider. Item clicks come back through
 * OnClickItem and are published on ItemClickEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Telrinia
{
    public class PhotoQuestSceneScrollViewController : MonoBehaviour, IRecyclableItemsScrollContentDataProvider
    {
        public RecyclableItemsScrollContent ContentPanel;
        public Subject<PhotoQuestSceneDataList.CellData> ItemClickEvent =
            new Subject<PhotoQuestSceneDataList.CellData>();

        private readonly List<PhotoQuestSceneScrollViewNodeController> _cellPool =
            new List<PhotoQuestSceneScrollViewNodeController>();
        private PhotoQuestSceneScrollViewNodeController _nodePrefab;
        private PhotoQuestSceneDataList _itemList;

        private void Start()
        {
            _itemList = PhotoQuestSceneDataList.NewList();
            _nodePrefab = PrefabFactory.PhotoQuestSceneScrollNodePrefab
                .GetComponent<PhotoQuestSceneScrollViewNodeController>();
            // Runs after _itemList and _nodePrefab are assigned, since DataCount, GetItemScale and
            // GetItem all depend on them.
            ContentPanel.Initialize(this);
        }

        public void OnClickItem(PhotoQuestSceneDataList.CellData item)
        {
            ItemClickEvent.OnNext(item);
        }

        public int DataCount => _itemList.Count();

        public float GetItemScale(int index)
        {
            return _itemList.GetSection(index).GetExpectedSectionHeight();
        }

        public RectTransform GetItem(int index, RectTransform recyclableItem)
        {
            // A null item means no view is offered for reuse. A node from the front of _cellPool
            // is taken first, otherwise a new one is instantiated from the prefab.
            if (null == recyclableItem)
            {
                if (_cellPool.Count > 0)
                {
                    recyclableItem = _cellPool[0].GetComponent<RectTransform>();
                    _cellPool.RemoveAt(0);
                }
                else
                {
                    recyclableItem = Instantiate(_nodePrefab).GetComponent<RectTransform>();
                }
            }

            var sectionData = _itemList.GetSection(index);
            recyclableItem.GetComponent<PhotoQuestSceneScrollViewNodeController>().Setup(
                sectionData,
                this
            );
            // The height comes from the same estimate GetItemScale returns, so the view's size
            // matches the spacing the layout uses.
            recyclableItem.sizeDelta = new Vector2(
                recyclableItem.sizeDelta.x,
                sectionData.GetExpectedSectionHeight()
            );
            return recyclableItem;
        }
    }
}

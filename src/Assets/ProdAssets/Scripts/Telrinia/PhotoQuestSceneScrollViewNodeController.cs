/*
 * Renders one section of the photo quest list. Setup stores the parent controller and section,
 * then rebuilds the display: it destroys every child under ContentPanel and instantiates one item
 * per cell. The header sprite loads asynchronously, and the complete marker shows only when the
 * player has resolved every quest in the section. Item clicks pass through this node to the scroll
 * view controller.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Linq;
using Eppy;

namespace Telrinia
{
    public class PhotoQuestSceneScrollViewNodeController : MonoBehaviour
    {
        public Transform ContentPanel;
        public Image SectionHeaderImage;
        public GameObject SectionCompleteGameObject;

        [CanBeNull] private PhotoQuestSceneScrollViewController _controller;
        [CanBeNull] private PhotoQuestSceneDataList.SectionData _sectionData;

        public void Setup(
            PhotoQuestSceneDataList.SectionData sectionData,
            PhotoQuestSceneScrollViewController controller
        )
        {
            _controller = controller;
            ChangeDataAndRefreshDisplay(sectionData);
        }

        private void ChangeDataAndRefreshDisplay(PhotoQuestSceneDataList.SectionData sectionData)
        {
            _sectionData = sectionData;
            RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            if (_sectionData == null) return;
            RemoveNodes();
            AddNodes();
        }

        private void RemoveNodes()
        {
            // Each child is detached before Destroy because Destroy is deferred to the end of the
            // frame. Without SetParent(null), childCount would not fall and this loop would not
            // end.
            while (ContentPanel.childCount > 0)
            {
                var toBeRemoved = ContentPanel.transform.GetChild(0).gameObject;
                toBeRemoved.SetActive(false);
                toBeRemoved.transform.SetParent(null);
                Destroy(toBeRemoved);
            }
        }

        public void OnClickItem(PhotoQuestSceneDataList.CellData item)
        {
            if (_controller == null) return;
            _controller.OnClickItem(item);
        }

        private void AddNodes()
        {
            if (_sectionData == null) return;

            PhotoQuestModel.GetHeaderSpriteObservable(_sectionData.SectionType).Subscribe(sprite =>
            {
                SectionHeaderImage.sprite = sprite;
            });

            var player = EntityModelRepository.GetPlayerEntityModel();

            // Any unresolved quest hides the marker. An empty section shows it, because Any
            // returns false when there are no cells.
            if (_sectionData.Cells.Any(data => !player.IsResolvedQuest(data.QuestData.QuestId)))
            {
                SectionCompleteGameObject.SetActive(false);
            }
            else
            {
                SectionCompleteGameObject.SetActive(true);
            }


            // Each item receives its position within the section alongside its cell data.
            _sectionData.Cells.Select((cell, index) => Tuple.Create(index, cell)).ToList().ForEach(tuple =>
            {
                var newNode = Instantiate(PrefabFactory.PhotoQuestSceneScrollNodesItemPrefab, ContentPanel);
                newNode.SetActive(true);
                newNode.GetComponent<PhotoQuestSceneScrollViewNodesItemController>().Setup(tuple, this);
            });
        }
    }
}

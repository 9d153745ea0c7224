/*
 * Builds a horizontal scroll view of 11 opening images that snaps to pages, and publishes the
 * current page through a behavior subject. Start creates the nodes, starts one async image load
 * per node, and places the view on the last page. Update eases the scroll position toward a target
 * while no drag is active. OnEndDrag picks a page from the drop position, biased by drag
 * direction, and publishes it when it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EventSystems = UnityEngine.EventSystems;
using UniRx;

namespace Telrinia
{
    public class OpeningSceneScrollViewController : MonoBehaviour, EventSystems.IBeginDragHandler, EventSystems.IEndDragHandler
    {
        public GameObject MangaNodePrefab;
        public GameObject ManageContent;
        [SerializeField] private float _smooth = 10.0f;
        /// <summary>
        /// Starts at MaxPageIndex (10) because the view opens on the last page, and subscribers
        /// receive that value as soon as they subscribe.
        /// </summary>
        public readonly BehaviorSubject<int> CurrentPageIndexValueSubject = new BehaviorSubject<int>(MaxPageIndex);

        private const int ImageCount = 11;
        private const int MinPageIndex = 0;
        private const int MaxPageIndex = ImageCount - 1;
        /// <summary>
        /// One page step is 0.1 of normalized horizontal position, so page i sits at 0.1 * i and
        /// page 10 at 1.0.
        /// </summary>
        private const float ImagehorizontalPositionValue = 0.1f;

        private bool _isDrag;
        private ScrollRect _scrollRect;
        private Vector2 _targetPosition;

        private void Start()
        {
            _targetPosition = new Vector2(ImagehorizontalPositionValue * MaxPageIndex, 0);
            _scrollRect = gameObject.GetComponent<ScrollRect>();
            // Nodes are created from op-11 down to op-01, so op-01 is the last, rightmost child.
            // Starting at position 1.0 therefore shows op-01 first.
            for (var i = ImageCount; i >= 1; i--)
            {
                var node = Instantiate(MangaNodePrefab, ManageContent.transform, false);
                StartCoroutine(LoadImage($"op-{i:D2}", node));
            }
            _scrollRect.horizontalNormalizedPosition = ImagehorizontalPositionValue * MaxPageIndex;
        }

        private IEnumerator LoadImage(string spriteName, GameObject loadObject)
        {
            var req = TelriniaCommonsAssetsLoader.LoadAsyncOpeningImage(spriteName);
            yield return req;
            var sprite = req.asset as Sprite;
            loadObject.GetComponent<Image>().sprite = sprite;
        }

        private void Update()
        {
            // Easing is skipped during a drag so the pointer controls the position. With smooth 10
            // at 60 fps, each frame covers about 0.16 of the remaining gap. Unity's Vector2
            // inequality is approximate, so easing stops once the view is very close to the
            // target.
            if (!_isDrag && (_scrollRect.normalizedPosition != _targetPosition))
            {
                _scrollRect.normalizedPosition = Vector2.Lerp(_scrollRect.normalizedPosition, _targetPosition, _smooth * Time.deltaTime);
            }
        }

        /// <summary>
        /// The index is clamped to 0..10 before scaling. For example, -1 gives 0 and 12 gives 1.0.
        /// </summary>
        private float GetHorizontalNormalizedPosition(int index)
        {
            var pageIndex = Math.Min(MaxPageIndex, Math.Max(MinPageIndex, index));
            return ImagehorizontalPositionValue * pageIndex;
        }

        void EventSystems.IBeginDragHandler.OnBeginDrag(EventSystems.PointerEventData eventData)
        {
            _isDrag = true;
        }

        public void OnEndDrag(EventSystems.PointerEventData data)
        {
            var horizontalNormalizedPosition = _scrollRect.horizontalNormalizedPosition;
            var verticalNormalizedPosition = _scrollRect.verticalNormalizedPosition;
            // hPosition is where the current page sits. Comparing it with the drop position gives
            // the drag direction, and no movement counts as descending.
            var hPosition = GetHorizontalNormalizedPosition(CurrentPageIndexValueSubject.Value);

            // 移動方向が降順か昇順かを考慮してページ番号を取得する（降順移動であれば1つ先を見る）
            bool isDescendingSort = hPosition >= horizontalNormalizedPosition;
            int index;
            if (isDescendingSort)
            {
                // From page 5 (0.5), a drop at 0.47 gives floor(4.7+0.2)=4, but 0.49 gives
                // floor(4.9+0.2)=5 and stays. Ascending, 0.53 gives floor(5.3+0.8)=6. Either way,
                // dragging more than a fifth of a page turns it.
                index = (int)Mathf.Floor((horizontalNormalizedPosition / ImagehorizontalPositionValue) + 0.2f);
            }
            else
            {
                index = (int)Mathf.Floor((horizontalNormalizedPosition / ImagehorizontalPositionValue) + 0.8f);
            }
            index = Math.Min(MaxPageIndex, Math.Max(MinPageIndex, index));
    
            // Only a changed page moves the target and notifies subscribers. Otherwise the old
            // target stays, and Update eases the view back to the current page.
            if (index != CurrentPageIndexValueSubject.Value)
            {
                _targetPosition = new Vector2(GetHorizontalNormalizedPosition(index), verticalNormalizedPosition);
                CurrentPageIndexValueSubject.OnNext(index);
            }

            // Clearing the flag lets Update resume easing toward the target on following frames.
            _isDrag = false;
        }
    }
}

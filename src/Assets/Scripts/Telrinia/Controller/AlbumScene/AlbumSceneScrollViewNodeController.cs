/*
 * Displays one album cell. The scroll view calls Setup each time a cell is used or reused; it
 * stores the file, index and owner, gives the photo a random tilt and offset, clears the image and
 * loads the sprite asynchronously. The button click wired in Start reports the stored file back to
 * the owner.
 */
using UniRx;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{

    public class AlbumSceneScrollViewNodeController : MonoBehaviour
    {
        [CanBeNull]
        private AlbumSceneScrollViewController _scrollViewController;

        [CanBeNull]
        private string _item;

        public GameObject photoObject;

        public Button BackgroundButton;
        public Image NodeImage;

        /// <summary>
        /// -1 marks a cell that Setup has not yet given an index.
        /// </summary>
        private int _cellIndex = -1;

        void Start()
        {
            
            BackgroundButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Clicks before Setup, or on an empty file path, are ignored.
                if (!string.IsNullOrEmpty(_item) && _scrollViewController != null)
                {
                    _scrollViewController.OnClickItem(_item);
                }
            }).AddTo(this.gameObject);
        }

        /// <summary>
        /// スクロールビュー側からの初期化処理
        /// 表示するデータとスクロールビュー自身のインスタンスが渡される
        /// </summary>
        public void Setup(string item, int index, AlbumSceneScrollViewController scrollViewController)
        {
            _scrollViewController = scrollViewController;
            _item = item;
            _cellIndex = index;
            
            photoObject.transform.localRotation = Quaternion.identity;
            // The integer Random.Range returns 0 to 19, so the tilt runs from 10 degrees (10-0)
            // down to -9 degrees (10-19).
            photoObject.transform.Rotate(0,0,10-(Random.Range(0, 20)));
            // The float Random.Range includes both ends, so x runs from -40 to 40 and y from 0 to
            // 30.
            photoObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(40f-Random.Range(0f,80f), 30f-Random.Range(0f,30f));
            NodeImage.sprite = null;
            
            ImageUtils.LoadSpriteObservable(item).ObserveOnMainThread().Subscribe(sprite =>
            {
                // Recycled cells can be reassigned before a load finishes, so a sprite whose index
                // no longer matches the cell is dropped.
                if (_cellIndex == index)
                {
                    NodeImage.sprite = sprite;
                }
            });
        }
    }
}

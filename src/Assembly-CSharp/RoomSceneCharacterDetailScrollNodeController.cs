/*
 * Fills one item node: the time bar is placed from the item's durations, and the item sprite is
 * assigned whenever the sprite observable emits.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

namespace Telrinia
{
    public class RoomSceneCharacterDetailScrollNodeController : MonoBehaviour
    {
        public Image ItemImage;
        public GameObject TimeBar;

        public void Setup(ItemEntity entity)
        {
            TimeBar.GetComponent<RoomSceneCharacterDetailBoxTimeBarController>().SetUp(entity);

            ItemModel.GetItemSpriteObservable(entity.CachedItemType).Subscribe(x => ItemImage.sprite = x);
        }
    }
}

/*
 * Fills one character's row in the result log. Show takes a CharacterLogEntity, writes its kill
 * count, looks the character up by id, then loads the character's animator controller and item
 * sprites through observables. The first GOHAN-kind item goes into the fixed itemGohan slot, and
 * every other item gets a fresh copy of itemOtherPrehab under itemImages. Each sprite subscription
 * is tied to this GameObject, so it is disposed when the row is destroyed.
 */
using System.Linq;
using UnityEngine;
using TMPro;
using UniRx;
using UnityEngine.UI;

namespace Telrinia
{
    /// <summary>
    /// characterLogを一つ表示するやつ。RoomSceneLogControllerにくっつける
    /// </summary>
    public class RoomSceneCharacterLogController : MonoBehaviour
    {
        /// <summary>
        /// Its Animator receives the character's controller and is put into the idle state.
        /// </summary>
        public GameObject characterSprite;
        public GameObject killedCount;
        public GameObject itemGohan;
        public GameObject itemImages;
        public GameObject itemOtherPrehab;

        // Use this for initialization
        private void Start()
        {
        }

        /// <summary>
        /// The log panel calls this once per row, right after instantiating it. Calling it twice on
        /// one instance would add a second set of item icons, because nothing clears itemImages
        /// first.
        /// </summary>
        public void Show(CharacterLogEntity characterLog)
        {
            killedCount.GetComponent<TextMeshProUGUI>().text = characterLog.KilledCount.ToString();

            // An unknown id reports a failure and returns early. The kill count is already set,
            // but the sprite and item slots stay untouched.
            var characterEntity = CharacterModel.FindWithId(characterLog.CharacterId);
            if (characterEntity == null)
            {
                AssertUtils.Failure("RoomSceneCharacterLogController.Show");
                return;
            }

            // 表示するわんにゃいとの絵(viewのanimatorある)
            CharacterModel.GetCharacterAnimatorControllerObservable(characterEntity.CharactertTypeValue)
                .Subscribe(controller =>
                {
                    // IsIdle is set after the controller is assigned, because replacing the
                    // controller resets the Animator's parameters.
                    characterSprite.GetComponent<Animator>().runtimeAnimatorController = controller;
                    characterSprite.GetComponent<Animator>().SetBool("IsIdle", true);
                }).AddTo(gameObject);

            // Only the first GOHAN-kind item is shown in the dedicated slot. Any further GOHAN
            // items appear nowhere, since the loop below skips that kind.
            var gohan = EntityRepository
                .FindItemEntities(characterEntity.ItemIds)
                .FirstOrDefault(x => x.CachedItemType.KindType == ItemKindType.GOHAN);
            if (gohan != null)
            {
                ItemModel.GetItemSpriteObservable(gohan.CachedItemType)
                    .Subscribe(sprite =>
                    {
                        itemGohan.GetComponentInChildren<Image>().sprite = sprite;
                    }).AddTo(gameObject);
            }
            else
            {
                // With no GOHAN item, the slot's Image object is deactivated rather than left
                // showing its default sprite.
                itemGohan.GetComponentInChildren<Image>().gameObject.SetActive(false);
            }

            // わんにゃいと個別に持っているアイテムを表示する
            EntityRepository.FindItemEntities(characterEntity.ItemIds)
                .Where(x => x.CachedItemType.KindType != ItemKindType.GOHAN)
                .ToList()
                .ForEach(item =>
                {
                    // Each non-GOHAN item gets its own instance under itemImages. The false
                    // argument keeps the prefab's local position relative to the new parent.
                    var itemOther = Instantiate(itemOtherPrehab, itemImages.transform, false);
                    ItemModel.GetItemSpriteObservable(item.CachedItemType)
                        .Subscribe(sprite =>
                        {
                            itemOther.GetComponentInChildren<Image>().sprite = sprite;
                        }).AddTo(gameObject);
                });
        }
    }
}

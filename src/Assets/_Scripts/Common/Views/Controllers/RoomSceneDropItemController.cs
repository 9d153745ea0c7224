/*
 * Places a dropped item on the room map and lets the player collect it by moving the pointer over
 * it. Instantiate creates the object, stores the entity id and calls SetUp, which positions the
 * object from its map position and loads its sprite. Start then plays the drop animation and
 * tracks, from the state of every character, whether pickup is allowed. On pickup the money and
 * item are credited and the drop is removed from the map model. The object then moves toward the
 * coin or item target each frame and destroys itself on arrival.
 */
using DG.Tweening;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrinia
{
    public class RoomSceneDropItemController : MonoBehaviour, IPointerEnterHandler
    {
        public GameObject dropItemSpriteObj;
        public string dropItemEntityId = string.Empty;
        private Animator animator;
        private static int DEFAULT_ANIMATION = 0;
        /// <summary>
        /// Cleared on pickup and recomputed whenever any character's state changes, so a second
        /// pointer entry during the flight does nothing.
        /// </summary>
        private bool canGetItem = true;
        /// <summary>
        /// World-space destinations for the collected object: the first for money, the second for
        /// every other item kind.
        /// </summary>
        private Vector3 _coinMoveTarget = new Vector3(-0.013f, 3.95f, 0);
        private Vector3 _itemMoveTarget = new Vector3(2.2f, -3.8f, 0);
        private Vector3 _moveDirection;
        private Vector3 _moveHeading ;
        /// <summary>
        /// World units moved per frame; it also sets the arrival radius, which is twice this value
        /// (0.3).
        /// </summary>
        private float _moveSpeed = 0.15f;
        /// <summary>
        /// Running total of movement, compared with _moveHeading to detect arrival.
        /// </summary>
        private Vector3 _movedVector;

        /// <summary>
        /// Use this rather than Object.Instantiate so the id is set and SetUp runs before Start,
        /// which looks the drop up by that id.
        /// </summary>
        static public GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays, DropItemEntityModel dropItemEntityModel)
        {
            var result = Object.Instantiate(original, parent, worldPositionStays);
            result.GetComponent<RoomSceneDropItemController>().dropItemEntityId = dropItemEntityModel.GetId();
            result.GetComponent<RoomSceneDropItemController>().SetUp(dropItemEntityModel);
            return result;
        }
        private void SetUp(DropItemEntityModel dropItemEntityModel)
        {
            var mapType = EntityModelRepository.GetMapEntityModel().GetMapType();
            var pos = mapType.GetPostionOrDefaultAt(dropItemEntityModel.GetMapPositionIndex());
            // X is jittered by up to half a unit either side of the map position, e.g. pos.X 2
            // gives 1.5 to 2.5, so drops on the same spot don't overlap exactly.
            gameObject.transform.localPosition = new Vector3(pos.X - 0.5f + Random.Range(0f, 1f), pos.Y, 0);

            ItemModel.GetItemSpriteObservable(dropItemEntityModel.GetItemType())
                .Subscribe(sprite =>
                {
                    dropItemSpriteObj.GetComponent<SpriteRenderer>().sprite = sprite;
                    // Sprites with either side over 76 pixels are scaled down uniformly so the
                    // longer side maps to 76; a 152x100 sprite gets scale 0.5.
                    if (sprite.rect.width > 76 || sprite.rect.height > 76)
                    {
                        var max = Mathf.Max(sprite.rect.width, sprite.rect.height);
                        dropItemSpriteObj.transform.localScale = new Vector3(76 / max, 76 / max, 0);
                    }
                }).AddTo(gameObject);
        }
        void Start()
        {
            animator = GetComponentInChildren<Animator>();
            ApplicationModel.IsGameLoadingBehaviorObservable.Subscribe(isGameLoading =>
            {
                var dropItemEntity = EntityModelRepository.GetMapEntityModel().FindDropItemOrNull(dropItemEntityId);
                if (dropItemEntity != null)
                {
                    var itemType = dropItemEntity.GetItemType();
                    // The drop animation runs only after game loading ends and only for item types
                    // that name one; the animator bool is "Is" plus that name.
                    if (itemType.DropAnimation != string.Empty && !isGameLoading)
                    {
                        animator.SetBool("Is" + itemType.DropAnimation, true);
                    }
                }
            }).AddTo(gameObject);

            EntityModelRepository.GetCharacterEntityModels().ForEach(model => {
                CharacterModel.GetStateBehaviorObservableOf(model)
                    .ObserveOnMainThread()
                    .DistinctUntilChanged()
                    .Subscribe(x => {
                        // 拾った後と、どれかのキャラクターをドラッグしている間は拾えない
                        canGetItem = EntityModelRepository.GetMapEntityModel().FindDropItemOrNull(dropItemEntityId) != null
                                     && EntityModelRepository.GetCharacterEntityModels().All(characterModel => characterModel.State != CharacterEntityState.DRAG);
                    }).AddTo(gameObject);
            });

            RoomSceneUtils.CalcAndFittingObjectsOrder();
        }
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (canGetItem)
            {
                canGetItem = false;
                var dropItemEntity = EntityModelRepository.GetMapEntityModel().FindDropItemOrNull(dropItemEntityId);
                if (dropItemEntity != null)
                {
                    //獲得アイテムの描画

                    var itemEntity = new ItemEntity(dropItemEntity.GetItemTypeValue());

                    if (dropItemEntity.GetMoney() > 0)
                    {
                        EntityModelRepository.GetPlayerEntityModel().AddMoney(dropItemEntity.GetMoney());
                    }
                    ItemModel.AddItem(itemEntity);
                    // Once the drop is gone from the map model, every later canGetItem
                    // recalculation for this object yields false.
                    EntityModelRepository.GetMapEntityModel().RemoveDropItem(dropItemEntity.GetId());

                    if(itemEntity.CachedItemType.KindType == ItemKindType.MONEY)
                    {
                        _moveHeading = _coinMoveTarget - transform.position;
                        _moveHeading.z = 0;
                        // Normalised direction toward the target with z ignored, so the flight
                        // stays in the sprite plane.
                        _moveDirection = _moveHeading / _moveHeading.magnitude;
                    }
                    else
                    {
                        _moveHeading = _itemMoveTarget - transform.position;
                        _moveHeading.z = 0;
                        _moveDirection = _moveHeading / _moveHeading.magnitude;
                    }
                    this.UpdateAsObservable()
                        .Subscribe(_ =>
                        {
                            // Steps a fixed distance each frame, so the travel time depends on the
                            // frame rate and the distance.
                            var moveVector = _moveDirection * _moveSpeed;
                            transform.position += moveVector;
                            _movedVector += moveVector;
                        });
                    this.UpdateAsObservable()
                        .Where(_ => (_moveHeading - _movedVector).sqrMagnitude < _moveSpeed*2 * (_moveSpeed * 2))
                        .Subscribe(_ =>
                        {
                            Destroy(gameObject);
                        });
                }
                else
                {
                    // The drop no longer exists in the map model, so the leftover view is removed
                    // without crediting anything.
                    Destroy(gameObject);

                }
            }
        }

        public void SetOrder(int orderCount)
        {
            // Sorted 9 above the shared order count, one above map objects, which add 8.
            dropItemSpriteObj.GetComponent<SpriteRenderer>().sortingOrder = orderCount + 9;
        }
    }
}

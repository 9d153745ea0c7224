/*
 * Shows a moving-point sprite at one map position and animates it while a character that can use
 * it stands there. A start is triggered by a character index change outside game loading, or by
 * the room finishing loading with such a character present. Starting waits 2 seconds before
 * setting the animator bool and then requests a shutter-chance check every 2 seconds. A drag at
 * this position stops without rewinding. Attacking there or a new game load stops and rewinds to
 * the background layer and the Default state.
 */
using DG.Tweening;
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrinia
{
    public class RoomSceneMovingPointController : MonoBehaviour
    {
        public GameObject spriteObj;
        public GameObject MovingPointObj;
        public GameObject CharacterObj;

        /// <summary>
        /// Assigned by SetUp, which must run before Start because Start reads it.
        /// </summary>
        private MapPosition _mapPos;
        private SpriteRenderer _movingPointObjSpriteRenderer;

        /// <summary>
        /// Guards StartMovingAnimation so overlapping triggers don't stack timers.
        /// </summary>
        private bool _isPlayingAnimation;
        private IDisposable _shutterCheckdisposable;
        private IDisposable _movingAnimationDisposable;

        void Awake()
        {
            _movingPointObjSpriteRenderer = spriteObj.GetComponent<SpriteRenderer>();
        }
        void Start()
        {
            spriteObj.GetComponent<SpriteRenderer>().sprite = null;

            gameObject.transform.localPosition = new Vector3(_mapPos.X, _mapPos.Y, 0);
            if (_mapPos.MovingSpriteName != string.Empty)
            {
                MapModel.GetMapMovingPointSpriteObservable(_mapPos.MovingSpriteName)
                    .Subscribe(sprite => {
                        spriteObj.GetComponent<SpriteRenderer>().sprite = sprite;
                    }).AddTo(gameObject);
            }
        
            //マップ移動
            CharacterModel.GetMapPositionIndexBehaviorObservableOfAll()
                .ObserveOnMainThread()
                .Where(x => ApplicationModel.IsGameLoading() == false)    //道中は設定しない
                .Where(x => CharacterEntityModel.CanMoveWithMovingPoint(x) && x.MapPositionIndex == _mapPos.index)
                .Subscribe(_ => {
                    StartMovingAnimation();
                }).AddTo(gameObject);

            // Covers characters already at this position when loading completes, since the index
            // stream above ignores values during game loading.
            EntityModelRepository.GetRoomEntityModel().StateRxProperty.Where(a => a == RoomEntityState.FINISH_LOADING)
                .Subscribe(_ => {
                    if(EntityModelRepository.GetMapEntityModel().GetCharacters().Where(x => CharacterEntityModel.CanMoveWithMovingPoint(x) && x.MapPositionIndex == _mapPos.index).Count() > 0)
                    {
                        StartMovingAnimation();
                    }
                }).AddTo(gameObject);
            //ドラッグ中も解除はする
            CharacterModel.GetStateDistinguishedBehaviorObservableOfAll()
                .ObserveOnMainThread()
                .Where(x => x.State == CharacterEntityState.DRAG)
                .Where(x => x.MapPositionIndex == _mapPos.index)
                .Subscribe(_ => {
                    // A drag stops the animation without rewinding, leaving the current pose and
                    // layer.
                    StopMovingAnimation(rewind: false);
                }).AddTo(gameObject);

            CharacterModel.GetStateDistinguishedBehaviorObservableOfAll()
                .ObserveOnMainThread()
                .Where(x => x.State == CharacterEntityState.ATTACKING)
                .Where(x => x.MapPositionIndex == _mapPos.index)
                .Subscribe(_ => {
                    // Attacking, like a new game load below, rewinds to the Default state in the
                    // background layer.
                    StopMovingAnimation(rewind: true);
                }).AddTo(gameObject);
        
            ApplicationModel.IsGameLoadingBehaviorObservable
                .Where(isGameLoading => isGameLoading)
                .Subscribe(isGameLoading => {
                    StopMovingAnimation(rewind: true);
                }).AddTo(gameObject);
        }

        public void SetUp(MapPosition mapPos)
        {
            _mapPos = mapPos;
        }

        public MapPosition GetMapPosition()
        {
            return _mapPos;
        }

        public void SetOrder(int orderCount)
        {
            _movingPointObjSpriteRenderer.sortingOrder = orderCount;
        }

        public float GetYForOrder()
        {
            // Only in the Default layer does position take part in depth sorting; other layers
            // report 0.
            if (_movingPointObjSpriteRenderer.sortingLayerName == "Default")
            {
                return MovingPointObj.transform.position.y;
            }
            return 0;
        }

        private void StartMovingAnimation()
        {
            if (_isPlayingAnimation) return;
            _isPlayingAnimation = true;
            // After 2 seconds the animator bool "Is" plus MovingAnimationName is set, unless a
            // drag at this position cancels the timer first.
            _movingAnimationDisposable = Observable.Timer(TimeSpan.FromSeconds(2.0))
            .TakeUntil(CharacterModel.GetStateDistinguishedBehaviorObservableOfAll()
                .ObserveOnMainThread()
                .Where(x => x.State == CharacterEntityState.DRAG)
                .Where(x => x.MapPositionIndex == _mapPos.index))
            .Subscribe(y => {
                MovingPointObj.GetComponent<Animator>().SetBool("Is" + _mapPos.MovingAnimationName, true);
            }).AddTo(gameObject);
            // Every 2 seconds while playing, a shutter-chance check is requested;
            // StopMovingAnimation disposes this.
            _shutterCheckdisposable = Observable.Interval(TimeSpan.FromSeconds(2))
                .TakeUntilDestroy(gameObject)
                .Subscribe(_ => {
                    RoomSceneShutterChanceModel.GetShutterChanceCheckEventObserver().OnNext(Unit.Default);
                }).AddTo(gameObject);
        }

        private void StopMovingAnimation(bool rewind)
        {
            if (_shutterCheckdisposable != null)
            {
                _shutterCheckdisposable.Dispose();
            }
            if (_movingAnimationDisposable != null)
            {
                _movingAnimationDisposable.Dispose();
            }
            // Cleared on every stop so the animator leaves the moving state even if the timer
            // already fired.
            MovingPointObj.GetComponent<Animator>().SetBool("Is" + _mapPos.MovingAnimationName, false);

            if (rewind)
            {
                MovingPointObj.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "BackgroundMovingPoint";
                // Restarts the Default state at time 0 on layer 0.
                MovingPointObj.GetComponent<Animator>().Play("Default", 0, 0);
            }
            // Lets the next start schedule fresh timers.
            _isPlayingAnimation = false;
        }
    }
}

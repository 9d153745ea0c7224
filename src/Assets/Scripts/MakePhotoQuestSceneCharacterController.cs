/*
 * Places one character sprite at its map position and drives its Animator from the pose names
 * pushed into animationRxProperty. Each pose maps to a bool parameter named "Is" plus the pose
 * name. The current pose is applied once the animator controller has loaded, and each later change
 * clears the previous pose's bool before setting the new one.
 */
using UniRx;
using UnityEngine;

namespace Telrinia {
    public class MakePhotoQuestSceneCharacterController: MonoBehaviour {
        public CharacterEntity CharacterEntity;
        public MapType MapType;
        public GameObject CharacterSprite;
        /// <summary>
        /// A BehaviorSubject replays its latest value, so a pose pushed before Start still reaches
        /// the animator.
        /// </summary>
        public BehaviorSubject<string> animationRxProperty = new BehaviorSubject<string>("Idle");

        private Animator animator;

        void Start() {
            animator = CharacterSprite.GetComponent<Animator>();
            CharacterModel.GetCharacterAnimatorControllerObservable(CharacterEntity.CharactertTypeValue)
                .Subscribe(controller => {
                    animator.runtimeAnimatorController = controller;
                    // Uses whatever pose is current when the controller arrives; the default
                    // "Idle" sets IsIdle.
                    animator.SetBool("Is" + animationRxProperty.Value, true);
                })
                .AddTo(this.gameObject);

            // The position comes from the map's table entry for the entity's MapPositionIndex.
            var mapPos = this.MapType.GetPostionOrNullAt(this.CharacterEntity.MapPositionIndex);
            gameObject.transform.localPosition = new Vector3(mapPos.X, mapPos.Y, 0);

            // Zipping the stream with itself skipped by one pairs each value with the next one, so
            // Idle followed by Sit yields (Idle, Sit). Changes made before the controller has
            // loaded are filtered out.
            animationRxProperty.ObserveOnMainThread()
                .Zip(animationRxProperty.Skip(1), (x, y) => new { OldValue = x, NewValue = y })
                .Where(x=>animator.runtimeAnimatorController!=null)
                .Subscribe(t => {
                    animator.SetBool("Is" + t.OldValue, false);
                    animator.SetBool("Is" + t.NewValue, true);
                })
                .AddTo(this.gameObject);
        }

        public void SetOrder(int orderCount) {
            // Adds 2 to the shared order, so order 40 becomes sorting order 42.
            CharacterSprite.GetComponent<SpriteRenderer>().sortingOrder = orderCount+2;
        }
    }
}

/*
 * Plays the capsule machine sequence for one drawn character and calls back when the player closes
 * the result dialog. The steps are chained as observables in this order: wait for the character's
 * animator controller, press the button, wait for its end state, drop the ball, wait for the drop
 * clip to finish, then show the character dialog. Start must have run first, because it caches
 * both Animator components used throughout.
 */
using System;
using UnityEngine.UI;
using UniRx;
using UnityEngine;

namespace Telrinia
{
    public class GachaSceneGachaBoxController : MonoBehaviour
    {
        [SerializeField] public GameObject BallFrameGameObject;
        [SerializeField] public GameObject GachaButtonGameObject;
        [SerializeField] public GameObject GachaCharacterDialog;
        [SerializeField] public GameObject UIPopupsController;
        private Animator _gachaButtonAnimator;
        private Animator _gachaBallAnimator;
        
        void Start()
        {
            _gachaButtonAnimator = GachaButtonGameObject.GetComponent<Animator>();
            _gachaBallAnimator = BallFrameGameObject.GetComponent<Animator>();
        }

        public void StartAnimation(CharacterMasterType type, Action completion)
        {
            // The chain starts only when this observable emits, so the press animation waits until
            // the character's animator controller is available.
            CharacterModel.GetCharacterAnimatorControllerObservable(type)
                .Do(_ =>
                {
                    _gachaButtonAnimator.SetTrigger("Push");
                })
                .SelectMany(_ =>
                {
                    // Polls every frame until layer 0 of the button animator is in the state named
                    // "PushEnd". First completes the wait on the first such frame.
                    return Observable.EveryUpdate()
                        .First(x => _gachaButtonAnimator.GetCurrentAnimatorStateInfo(0).IsName("PushEnd"));
                })
                .Do(_ =>
                {
                    _gachaBallAnimator.SetTrigger("Drop");
                })
                .SelectMany(_ =>
                {
                    // normalizedTime above 1 means the current state on layer 0 has played through
                    // once. For example, at 1.02 the one-shot drop is over.
                    return Observable.EveryUpdate()
                        .First(x => _gachaBallAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1);
                })
                .SelectMany(_ =>
                {
                    // Shows the result dialog for the drawn character. The chain continues only
                    // when the dialog emits its Yes click.
                    return new DialogPresenter<DialogClickType.Yes, DialogData.GachaCharacterDialog>(UIPopupsController.GetComponent<UIPopupsController>(), GachaCharacterDialog.GetComponent<GachaCharacterDialogController>())
                        .Show(new DialogData.GachaCharacterDialog
                        {
                            CharacterMasterType = type
                        });
                })
                .Subscribe(_ =>
                {
                    // Both animators are put back into their resting states, so the next draw can
                    // trigger Push and Drop again from the start.
                    _gachaButtonAnimator.Play("Idle");
                    _gachaBallAnimator.Play("Default");
                    completion.Invoke();
                });

        }
    }
}

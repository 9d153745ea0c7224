/*
 * Plays the character's level-up pose: the animator controller is loaded asynchronously, the pose
 * bool is switched on once it arrives, and tutorial hooks fire when the dialog opens and closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Telrinia;

namespace  Telrinia {
    public class LevelupDialogController : MonoBehaviour, DialogInterface.IDialog<DialogClickType.Yes, DialogData.LevelupDialog>, DialogInterface.IUIPopupsDialog
    {
        public GameObject CharacterImage;

        public readonly Subject<DialogClickType.Yes> ButtonYesClickEvent = new Subject<DialogClickType.Yes>();

        Animator animator;

        void Awake()
        {
            // Cached once, so CharacterImage must carry an Animator before Show is called.
            animator = CharacterImage.GetComponent<Animator>();
        }

        public void Show(DialogData.LevelupDialog data)
        {
            // Hidden first, so the character appears only after its controller and pose have been
            // set.
            CharacterImage.SetActive(false);
            gameObject.SetActive(true);

            // Take(1) means only the first controller delivered is applied for this Show.
            CharacterModel.GetCharacterAnimatorControllerObservable(data.CharacterEntityModel.GetEntity().CharactertTypeValue).Take(1).
            Subscribe(controller =>
            {
                CharacterImage.SetActive(true);
                animator.runtimeAnimatorController = controller;
                // The parameter name is "Is" followed by the pose name; for example, a PoseName of
                // Walk sets IsWalk to true.
                animator.SetBool("Is" + CharacterPoseMaster.Find(data.CharacterPoseMasterType).PoseName, true);
            }).AddTo(gameObject);

            if (TutorialModel.IsInTutorial())
            {
                TutorialModel.HookOpenLevelUpDialog();
            }
        }

        public DialogClickType.Yes GetCancelType()
        {
            return DialogClickType.Yes.Yes;
        }

        public IObservable<DialogClickType.Yes> GetClickEvent()
        {
            return ButtonYesClickEvent;
        }

        public void Hide()
        {
            // UIPopupsController calls Hide only on active dialogs, so when the canvas closes,
            // this hook fires only if the dialog was actually open.
            if (TutorialModel.IsInTutorial())
            {
                TutorialModel.HookCloseLevelUpDialog();
            }
            gameObject.SetActive(false);
        }

    }
}

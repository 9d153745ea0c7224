/*
 * Shows a character in a popup dialog with its name and description. Start caches the character
 * object's Animator. Show then loads that character's animator controller through an observable,
 * swaps it onto the cached Animator and sets IsWin to true, while the two texts are filled in at
 * once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class GachaCharacterDialogController :
        MonoBehaviour,
        DialogInterface.IDialog<DialogClickType.Yes, DialogData.GachaCharacterDialog>,
        DialogInterface.IUIPopupsDialog
    {
        // Unity UI
        public GameObject CharacterGameObject;
        public Text TitleText;
        public Text InfoText;

        // Streams
        public readonly Subject<DialogClickType.Yes> ButtonYesClickEvent = new Subject<DialogClickType.Yes>();

        private Animator _animator;

        void Start()
        {
            // Show uses this cached Animator inside its subscription, so Start must have run
            // before a controller arrives.
            _animator = CharacterGameObject.GetComponent<Animator>();
        }

        public void Show(DialogData.GachaCharacterDialog data)
        {
            gameObject.SetActive(true);
            CharacterModel.GetCharacterAnimatorControllerObservable(data.CharacterMasterType).Subscribe(controller =>
            {
                _animator.runtimeAnimatorController = controller;
                // Set after the swap, because the parameter belongs to the newly assigned
                // controller.
                _animator.SetBool("IsWin", true);
            }).AddTo(gameObject);
            TitleText.text = data.CharacterMasterType.GetName();
            InfoText.text = data.CharacterMasterType.GetDescriptionText();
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
            gameObject.SetActive(false);
        }
    }
}

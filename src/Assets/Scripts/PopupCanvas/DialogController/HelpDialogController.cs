/*
 * Shows a help text in a popup dialog. Show activates the dialog and copies the caller's text, and
 * Hide deactivates it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class HelpDialogController :
        MonoBehaviour,
        DialogInterface.IDialog<DialogClickType.Yes, DialogData.HelpDialog>,
        DialogInterface.IUIPopupsDialog
    {
        // Unity UI
        public Text HelpText;

        // Streams
        public readonly Subject<DialogClickType.Yes> ButtonYesClickEvent = new Subject<DialogClickType.Yes>();

        public void Show(DialogData.HelpDialog data)
        {
            gameObject.SetActive(true);
            HelpText.text = data.HelpText;
        }

        /// <summary>
        /// A cancel reports the same Yes value as a button press.
        /// </summary>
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

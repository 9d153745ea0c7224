/*
 * Shows the player's user id and live gacha point balance, and offers a Twitter re-login button;
 * the button and the balance are wired once in Start, while Show only activates the panel and
 * writes the id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;
using Telrinia;
using TwitterKit.Unity;

namespace  Telrinia {
    public class PlayerDetailDialogController : MonoBehaviour, DialogInterface.IDialog<DialogClickType.Yes, DialogData.PlayerDetailDialog>, DialogInterface.IUIPopupsDialog
    {
        public Text UserIdText;
        public GameObject GachaPointTextGameObject;
        /// <summary>
        /// Looked up on every access rather than cached.
        /// </summary>
        public Text GachaPointText { get { return GachaPointTextGameObject.GetComponent<Text>(); } }
        public GameObject TwitterReloginGameObject;
        public readonly Subject<DialogClickType.Yes> ButtonYesClickEvent = new Subject<DialogClickType.Yes>();

        void Start ()
        {
            // Start runs on the first frame the dialog is active, so this wiring happens once per
            // instance, not on every Show.
            TwitterReloginGameObject.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                // ReLogin takes a success callback, a failure callback and a third callback;
                // failures with any error code other than 135 show no message.
                TwitterClient.ReLogin(
                   () =>
                   {
                       // A one-button alert confirms success, and its result is ignored.
                       AlertUtils.ShowYes("連携が完了しました", false).Subscribe();
                   },
                   (type, error) =>
                   {
                        //日付と時刻の設定が正しくないと失敗する
                        if (error.code == 135)
                        {
                           AlertUtils.ShowYes("Twitter機能が利用できません。\nTwitter機能の利用には\n日付と時刻の設定が正しく\n西暦設定となっている必要があります。", false).Subscribe();
                       }
                   },
                   (type) =>
                   {

                   }
                );
            }).AddTo(this.gameObject);

            // The text follows every balance change for as long as the GameObject exists,
            // including while the dialog is hidden.
            PlayerCoreEntityModel.Instance.GachaPointRxProperty.Subscribe(point =>
            {
                GachaPointText.text = point.ToString();
            }).AddTo(gameObject);
        }

        public void Show(DialogData.PlayerDetailDialog data)
        {
            gameObject.SetActive(true);

            UserIdText.text = data.UserId;
        }

        public DialogClickType.Yes GetCancelType()
        {
            // Cancelling by backdrop tap or cancel-all reports Yes, the only value this dialog
            // produces.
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

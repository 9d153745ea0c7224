/*
 * MonoBehaviour that holds one GameObject for each room scene dialog, in public fields that Unity
 * serializes so they can be set in the Inspector. Each presenter property builds a new
 * DialogPresenter on every read. The presenter pairs the UIPopupsController found on this same
 * GameObject with the dialog controller component on the matching field's object. The click type
 * comes from DialogClickType: the album dialog uses YesNo and the others use Yes.
 */
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// RoomScene の UIPopups に置かれたダイアログをまとめ、表示用の Presenter を返します。
    /// </summary>
    public class RoomSceneUIPopupsController : MonoBehaviour
    {
        public GameObject AlbumDialogControllerGameObject;

        public GameObject EnemyDetailDialogControllerGameObject;

        public GameObject PlayerDetailDialogControllerGameObject;

        public GameObject LevelupDialogControllerGameObject;

        public GameObject ItemDetailDialogControllerGameObject;

        public GameObject HelpDialogControllerGameObject;

        /// <summary>
        /// Fetched with GetComponent on every access, so a UIPopupsController must sit on the same
        /// GameObject as this component.
        /// </summary>
        private UIPopupsController UIPopupsController
        {
            get { return gameObject.GetComponent<UIPopupsController>(); }
        }

        /// <summary>
        /// A new presenter is created on every read; keep the returned instance if the same
        /// presenter is needed across calls.
        /// </summary>
        public DialogPresenter<DialogClickType.YesNo, DialogData.AlbumDialog> AlbumDialogPresenter
        {
            get
            {
                // The album controller is read from AlbumDialogControllerGameObject. If that
                // object lacks the component, GetComponent returns null and the presenter receives
                // null.
                return new DialogPresenter<DialogClickType.YesNo, DialogData.AlbumDialog>(this.UIPopupsController,
                    this.AlbumDialogControllerGameObject.GetComponent<AlbumDialogController>());
            }
        }

        public DialogPresenter<DialogClickType.Yes, DialogData.EnemyDetailDialog> EnemyDetailDialogPresenter
        {
            get
            {
                return new DialogPresenter<DialogClickType.Yes, DialogData.EnemyDetailDialog>(this.UIPopupsController,
                    this.EnemyDetailDialogControllerGameObject.GetComponent<EnemyDetailDialogController>());
            }
        }

        public DialogPresenter<DialogClickType.Yes, DialogData.PlayerDetailDialog> PlayerDetailDialogPresenter
        {
            get
            {
                return new DialogPresenter<DialogClickType.Yes, DialogData.PlayerDetailDialog>(this.UIPopupsController,
                    this.PlayerDetailDialogControllerGameObject.GetComponent<PlayerDetailDialogController>());
            }
        }

        public DialogPresenter<DialogClickType.Yes, DialogData.LevelupDialog> LevelupDialogPresenter
        {
            get
            {
                return new DialogPresenter<DialogClickType.Yes, DialogData.LevelupDialog>(this.UIPopupsController,
                    this.LevelupDialogControllerGameObject.GetComponent<LevelupDialogController>());
            }
        }

        public DialogPresenter<DialogClickType.Yes, DialogData.ItemDetailDialog> ItemDetailDialogPresenter
        {
            get
            {
                return new DialogPresenter<DialogClickType.Yes, DialogData.ItemDetailDialog>(this.UIPopupsController,
                    this.ItemDetailDialogControllerGameObject.GetComponent<ItemDetailDialogController>());
            }
        }

        public DialogPresenter<DialogClickType.Yes, DialogData.HelpDialog> HelpDialogPresenter
        {
            get
            {
                return new DialogPresenter<DialogClickType.Yes, DialogData.HelpDialog>(this.UIPopupsController,
                    this.HelpDialogControllerGameObject.GetComponent<HelpDialogController>());
            }
        }
    }
}

/*
 * Exposes the album dialog presenter. Each read of AlbumDialogPresenter builds a new
 * DialogPresenter that pairs this object's UIPopupsController with the AlbumDialogController on
 * AlbumDialogControllerGameObject, both looked up at that moment.
 */
using UnityEngine;

namespace Telrinia
{
    public class AlbumSceneUIPopupsController : MonoBehaviour
    {
        public GameObject AlbumDialogControllerGameObject;

        private UIPopupsController UIPopupsController
        {
            get { return gameObject.GetComponent<UIPopupsController>(); }
        }

        
        public DialogPresenter<DialogClickType.YesNo, DialogData.AlbumDialog> AlbumDialogPresenter
        {
            get
            {
                return new DialogPresenter<DialogClickType.YesNo, DialogData.AlbumDialog>(this.UIPopupsController,
                    this.AlbumDialogControllerGameObject.GetComponent<AlbumDialogController>());
            }
        }
    }
}

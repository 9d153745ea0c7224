/*
 * Opens the album dialog for each clicked album item. A Yes answer posts that image to Twitter,
 * with success, failure and cancel callbacks; No does nothing. Start needs
 * AlbumSceneComponentsController.Find and its scroll view reference to be available when it runs,
 * and the subscription ends with this object.
 */
using UniRx;
using UnityEngine;


namespace Telrinia
{
    public class AlbumSceneUICanvasController : MonoBehaviour {
        public GameObject UIPopups;

        private AlbumSceneComponentsController Components;
        
        void Start ()
        {
            Components = AlbumSceneComponentsController.Find();

            Components.AlbumSceneScrollViewController.ItemClickEvent.Subscribe(item=>
            {
                DialogPresentFacade.ShowAlbumSceneAlbumDialog(item,true)
                    .Subscribe(x =>
                    {
                        switch (x)
                        {
                            case DialogClickType.YesNo.Yes:
                                // The three callbacks are success, failure and cancel; success and
                                // cancel only log.
                                TwitterClient.PostImage(item, (s)=>
                                {
                                    Debug.Log("投稿成功");
                                }, (type, error)=>
                                {
                                    Debug.Log("投稿失敗");

                                    // As the note below says, error code 135 concerns the device
                                    // clock. In that case the user also gets an alert asking them
                                    // to set the date and time correctly.
                                    if (error.code == 135)
                                    {
                                        // 	Twitterを使用するには時刻設定を自動に設定してください。
                                        AlertUtils.ShowYes(
                                                "Twitter機能が利用できません。\nTwitter機能の利用には\n日付と時刻の設定が正しく\n西暦設定となっている必要があります。", false)
                                            .Subscribe();
                                    }
                                    
                                }, (type)=>
                                {
                                    Debug.Log("投稿キャンセル");
                                });
                                break;
                            case DialogClickType.YesNo.No:
                                break;
                            default:
                                // Any answer other than Yes or No is treated as an unexpected
                                // state.
                                AssertUtils.Failure(nameof(AlbumSceneComponentsController));
                                break;
                        }
                    });
            }).AddTo(gameObject);
        }
    }
}

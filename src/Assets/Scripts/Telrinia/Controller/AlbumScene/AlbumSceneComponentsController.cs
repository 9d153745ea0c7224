using UnityEngine;

namespace Telrinia
{
    
    public class AlbumSceneComponentsController : MonoBehaviour
    {
        public AlbumSceneScrollViewController AlbumSceneScrollViewController;

        public AlbumSceneUICanvasController UiCanvasController;

        public static AlbumSceneComponentsController Find()
        {
            var component = GameObject.Find("SceneComponents").GetComponent<AlbumSceneComponentsController>();

            return component;
        }

        public static AlbumSceneUIPopupsController FindAlbumSceneUIPopupsController()
        {
            return Find().UiCanvasController.UIPopups.GetComponent<AlbumSceneUIPopupsController>();
        }
    }
}

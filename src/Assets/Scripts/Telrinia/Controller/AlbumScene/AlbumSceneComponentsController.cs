/*
 * Gives scene scripts a static way to reach the album scene's wiring. Find takes the active object
 * named "SceneComponents" and its component, and the popups lookup walks from there through the UI
 * canvas controller's UIPopups object.
 */
using UnityEngine;

namespace Telrinia
{
    
    public class AlbumSceneComponentsController : MonoBehaviour
    {
        public AlbumSceneScrollViewController AlbumSceneScrollViewController;

        public AlbumSceneUICanvasController UiCanvasController;

        public static AlbumSceneComponentsController Find()
        {
            return GameObject.Find("SceneComponents").GetComponent<AlbumSceneComponentsController>();
        }

        public static AlbumSceneUIPopupsController FindAlbumSceneUIPopupsController()
        {
            return Find().UiCanvasController.UIPopups.GetComponent<AlbumSceneUIPopupsController>();
        }
    }
}

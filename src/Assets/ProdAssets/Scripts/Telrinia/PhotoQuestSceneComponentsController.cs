using UnityEngine;

namespace Telrinia
{
    public class PhotoQuestSceneComponentsController : MonoBehaviour
    {
        public PhotoQuestSceneScrollViewController PhotoQuestSceneScrollViewController;

        public static PhotoQuestSceneComponentsController Find()
        {
            var controller = GameObject.Find("SceneComponents").GetComponent<PhotoQuestSceneComponentsController>();
            return controller;
        }
    }
}

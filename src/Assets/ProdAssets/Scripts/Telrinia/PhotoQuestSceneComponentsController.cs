/*
 * Holds the scene's scroll view controller, and Find returns this component from the GameObject
 * named SceneComponents.
 */
using UnityEngine;

namespace Telrinia
{
    public class PhotoQuestSceneComponentsController : MonoBehaviour
    {
        public PhotoQuestSceneScrollViewController PhotoQuestSceneScrollViewController;

        public static PhotoQuestSceneComponentsController Find()
        {
            return GameObject.Find("SceneComponents").GetComponent<PhotoQuestSceneComponentsController>();
        }
    }
}

/*
 * Exposes the item shop scene's scroll view controller through a static lookup by GameObject name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Telrinia
{
    public class ItemShopSceneComponentsController : MonoBehaviour
    {
        [SerializeField] public ItemShopSceneScrollViewController ItemShopSceneScrollViewController;
        public static ItemShopSceneComponentsController Find()
        {
            // GameObject.Find returns null when no active object is named "SceneComponents", and
            // the GetComponent call then throws.
            return GameObject.Find("SceneComponents").GetComponent<ItemShopSceneComponentsController>();
        }
    }
}

/*
 * DoDestroy returns early when the object is null or already destroyed, because Unity's overloaded
 * == reports destroyed objects as null.
 */
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// シーンをまたいで使う処理の置き場所.
    /// </summary>
    public static class GlobalCoroutine
    {
        /// <summary>
        /// GameObjectを破棄する. 既に破棄済みの場合は何もしない.
        /// </summary>
        public static void DoDestroy(GameObject gameObject)
        {
            if (gameObject == null)
            {
                return;
            }

            Object.Destroy(gameObject);
        }
    }
}

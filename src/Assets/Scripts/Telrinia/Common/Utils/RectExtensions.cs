/*
 * SetSizeAndCenter builds a Rect from a size and a center: size (4,2) at center (1,1) gives
 * position (-1,0) with size (4,2).
 */
using UnityEngine;

namespace Telrinia {

    public static class RectExtensions {

        /// <summary>
        /// 指定した大きさで、指定した点を中心にした新しいRectを返します。（元のRectの位置と大きさは使いません）
        /// </summary>
        public static Rect SetSizeAndCenter(this Rect rect, Vector2 size, Vector2 center) {
            return new Rect(center.x - size.x / 2f, center.y - size.y / 2f, size.x, size.y);
        }
    }
}

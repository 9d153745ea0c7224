/*
 * Supplies the world-space sizes used by photo quest checks. The photo frame size is measured from
 * the room scene each time it is read, and the whole screen size comes from TransformUtils.
 * Character size and allowed distance are fixed values.
 */
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// 写真クエストの判定に使う、ワールド座標での大きさの情報。
    /// </summary>
    public class PhotoQuestFrameInfo
    {
        /// <summary>
        /// キャラクター画像のおおよその大きさ（足元が原点）
        /// </summary>
        private static readonly Vector2 CharacterSize = new Vector2(1.4f, 1.6f);

        /// <summary>
        /// 一緒に写真に写るキャラクター同士が離れていてよい最大の距離
        /// </summary>
        private const float CharacterDistanceLimit = 3.0f;

        /// <summary>
        /// ルームシーンの写真フレームの大きさ
        /// </summary>
        public Vector2 PhotoFrameWorldSpaceSize
        {
            get
            {
                // Looked up and measured on every access rather than cached, so the result
                // reflects the frame's current layout.
                var photoFrame = RoomScenePhotoCanvasRootController.FindOnRoomScene().PhotoFrameGameObject;
                return TransformUtils.GetWorldRectOf(photoFrame.GetComponent<RectTransform>()).size;
            }
        }

        /// <summary>
        /// 画面全体の大きさ（ワールド座標の原点が中心）
        /// </summary>
        public Vector2 ScreenWorldSpaceSize
        {
            get { return TransformUtils.GetWorldRect().size; }
        }

        public Vector2 CharacterWorldSpaceSize
        {
            get { return CharacterSize; }
        }

        public float ObjectDistanceLimit
        {
            get { return CharacterDistanceLimit; }
        }
    }
}

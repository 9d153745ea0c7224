/*
 * Plain data holder for one character's controller, foot position, pose, kind and map position,
 * with a distance test between two such holders.
 */
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// 写真に写りこんだキャラクター1体の状態。写真クエストの条件(PhotoQuestCondition)と照らし合わせるために使います。
    /// </summary>
    public class PhotoQuestCharacterInspectionCondition
    {
        public RoomSceneCharacterController CharacterController { get; set; }

        /// <summary>
        /// キャラクターの足元のワールド座標
        /// </summary>
        public Vector3 WorldPosition { get; set; }

        public string PoseName { get; set; }

        public CharacterKind CharacterKind { get; set; }

        public MapPosition MapPosition { get; set; }

        /// <summary>
        /// もう一方のキャラクターとの距離が指定した範囲内にあれば（一緒に写真に収まるなら）trueを返します。
        /// </summary>
        public bool WithinRange(PhotoQuestCharacterInspectionCondition other, float limit)
        {
            // The casts to Vector2 drop z, so only the x and y distance counts. For example, (0,0)
            // and (3,4) are 5 apart and pass with limit 5, because the check is inclusive.
            var distance = ((Vector2)WorldPosition - (Vector2)other.WorldPosition).magnitude;
            return distance <= limit;
        }
    }
}

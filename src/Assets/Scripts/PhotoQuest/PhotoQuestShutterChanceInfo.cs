/*
 * Result of a shutter chance check: a flag and the world-space center of the characters involved.
 * The default value has the flag false and the center at Vector3.zero.
 */
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// シャッターチャンスの判定結果. 引数なしで作るとシャッターチャンスなしになります.
    /// </summary>
    public struct PhotoQuestShutterChanceInfo
    {
        public bool IsShutterChance { get; private set; }

        /// <summary>
        /// シャッターチャンスのキャラクターたちの中心のワールド座標
        /// </summary>
        public Vector3 ShutterChanceCenter { get; private set; }

        public PhotoQuestShutterChanceInfo(bool isShutterChance, Vector3 shutterChanceCenter) : this()
        {
            IsShutterChance = isShutterChance;
            ShutterChanceCenter = shutterChanceCenter;
        }
    }
}

/*
 * Pools damage popup texts. When the pool has no idle instance, CreateInstance instantiates the
 * popup prefab from PrefabFactory.
 */
using UniRx.Toolkit;
using UnityEngine;

namespace Telrinia
{
    public class RoomSceneBattleDamagePopUpTextProControllerPool : ObjectPool<RoomSceneBattleDamagePopUpTextProController>
    {
        private static GameObject GetTextPrefab()
        {
            return PrefabFactory.RoomSceneBattlePopUpTextPrefab;
        }

        protected override RoomSceneBattleDamagePopUpTextProController CreateInstance()
        {
            // The prefab must carry RoomSceneBattleDamagePopUpTextProController, otherwise this
            // returns null.
            return Object.Instantiate(GetTextPrefab()).GetComponent<RoomSceneBattleDamagePopUpTextProController>();
        }
    }
}

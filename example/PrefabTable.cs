using UnityEngine;
using UnityStandIn;

namespace Telrinia.Example
{
    /// <summary>
    /// What the prefab files held that the scripts rely on beyond what is made on demand: the tag they are found or
    /// tested by (FindGameObjectsWithTag, a cast's collider tag), the collider that casts hit, and the sprite
    /// renderers a script reaches by index (GetComponentsInChildren&lt;SpriteRenderer&gt;()[i]).
    /// </summary>
    public static class PrefabTable
    {
        public static void Define()
        {
            // A knight: reloads and the depth sorting find it by tag; an item is dropped on its collider, which takes
            // trigger contacts (an enemy it is dragged onto, the power stone). Its smoke
            // has a back and a front sprite, its HP bar a base and a value sprite.
            PrefabContents.Define("assets/assetbundleresources/prefabs/character", prefab =>
            {
                prefab.tag = "Character";
                prefab.AddComponent<BoxCollider2D>().isTrigger = true;
                var knight = prefab.AddComponent<RoomSceneCharacterController>();
                Sprites(knight.MokuMoku, 2);
                Sprites(knight.HPBar, 2);
            });
            // An enemy: its HP bar has a base and a value sprite, the boss's bar a base and three layers.
            PrefabContents.Define("assets/assetbundleresources/prefabs/enemy", prefab =>
            {
                prefab.tag = "Enemy";
                prefab.AddComponent<BoxCollider2D>();
                var enemy = prefab.AddComponent<RoomSceneEnemyController>();
                Sprites(enemy.HPBar, 2);
                Sprites(enemy.BossHPBar, 4);
            });
            PrefabContents.Define("Prefabs/Scenes/RoomScene/DropItem", prefab => prefab.tag = "DropItem");
            // A quest book cell: its difficulty marks, open and cleared, start switched off; the cell switches on its
            // quest's.
            PrefabContents.Define("Prefabs/Scenes/PhotoQuestScene/ScrollNodesItem", prefab =>
            {
                var cell = prefab.AddComponent<PhotoQuestSceneScrollViewNodesItemController>();
                foreach (var mark in new[]
                         {
                             cell.EasyGameObject, cell.NormalGameObject, cell.HardGameObject,
                             cell.ClearedEasyGameObject, cell.ClearedNormalGameObject, cell.ClearedHardGameObject,
                         })
                {
                    mark.SetActive(false);
                }
            });
        }

        private static void Sprites(GameObject holder, int count)
        {
            for (var i = 0; i < count; i++)
            {
                var sprite = new GameObject(holder.name + i);
                sprite.transform.SetParent(holder.transform, false);
                sprite.AddComponent<SpriteRenderer>();
            }
        }
    }
}

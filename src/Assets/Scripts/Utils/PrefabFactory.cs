/*
 * Loads prefabs from Resources lazily and caches them for reuse. Each static property checks its
 * cache field on one private instance and loads the prefab by path the first time. It stores the
 * result with Interlocked.CompareExchange, so if two loads race, only the first stored value is
 * kept. If a load returns null, the field stays null and the next access tries again. The private
 * constructor makes that single instance the only holder of the cache fields.
 */
using System.Threading;
using UnityEngine;

namespace Telrinia
{
    public class PrefabFactory
    {
        /// <summary>
        /// Holds every cache field; it is created once, when the class is first used, and lives for
        /// the rest of the run.
        /// </summary>
        private static readonly PrefabFactory Instance = new PrefabFactory();

        /// <summary>
        /// Private, so no other instance can hold a separate set of caches.
        /// </summary>
        private PrefabFactory()
        {
        }

        public static GameObject MapSceneScrollNodePrefab
        {
            get
            {
                // The load runs only when this check finds the field null.
                if (Instance._mapSceneScrollNodePrefab == null)
                {
                    // CompareExchange writes the loaded prefab only if the field is still null, so
                    // a value stored by another thread is never replaced and the extra load is
                    // dropped.
                    Interlocked.CompareExchange(ref Instance._mapSceneScrollNodePrefab, Resources.Load<GameObject>("Prefabs/Scenes/MapScene/ScrollNode"), null);
                }

                // Returns whatever the field holds after the exchange. This may be a prefab stored
                // by a concurrent caller, or null if nothing exists at the Resources path.
                return Instance._mapSceneScrollNodePrefab;
            }
        }

        public static GameObject RoomSceneMenuButtonPrefab
        {
            get
            {
                if (Instance._roomSceneMenuButtonPrefab == null)
                {
                    // Same pattern: the first access pays the Resources.Load cost, and later calls
                    // return the cached prefab.
                    Interlocked.CompareExchange(ref Instance._roomSceneMenuButtonPrefab, Resources.Load<GameObject>("Prefabs/Scenes/RoomScene/Menu/MenuButton"), null);
                }

                return Instance._roomSceneMenuButtonPrefab;
            }
        }

        public static GameObject ItemShopSceneScrollNodePrefab
        {
            get
            {
                if (Instance._itemShopSceneScrollNodePrefab == null)
                {
                    // Resources paths are relative to a Resources folder and have no file
                    // extension.
                    Interlocked.CompareExchange(ref Instance._itemShopSceneScrollNodePrefab, Resources.Load<GameObject>("Prefabs/Scenes/ItemShopScene/ShopItemNode"), null);
                }

                return Instance._itemShopSceneScrollNodePrefab;
            }
        }

        public static GameObject PhotoQuestSceneScrollNodePrefab
        {
            get
            {
                if (Instance._photoQuestSceneScrollNodePrefab == null)
                {
                    // The two photo quest prefabs use separate fields, so loading one does not
                    // load the other.
                    Interlocked.CompareExchange(ref Instance._photoQuestSceneScrollNodePrefab, Resources.Load<GameObject>("Prefabs/Scenes/PhotoQuestScene/ScrollNode"), null);
                }

                return Instance._photoQuestSceneScrollNodePrefab;
            }
        }

        public static GameObject PhotoQuestSceneScrollNodesItemPrefab
        {
            get
            {
                if (Instance._photoQuestSceneScrollNodesItemPrefab == null)
                {
                    Interlocked.CompareExchange(ref Instance._photoQuestSceneScrollNodesItemPrefab, Resources.Load<GameObject>("Prefabs/Scenes/PhotoQuestScene/ScrollNodesItem"), null);
                }

                return Instance._photoQuestSceneScrollNodesItemPrefab;
            }
        }

        public static GameObject AlbumSceneScrollNodePrefab
        {
            get
            {
                if (Instance._albumSceneScrollNodePrefab == null)
                {
                    // The album node shares the file name ScrollNode with other prefabs; only its
                    // folder tells them apart.
                    Interlocked.CompareExchange(ref Instance._albumSceneScrollNodePrefab, Resources.Load<GameObject>("Prefabs/Scenes/AlbumScene/ScrollNode"), null);
                }

                return Instance._albumSceneScrollNodePrefab;
            }
        }

        public static GameObject RoomSceneBattlePopUpTextPrefab
        {
            get
            {
                if (Instance._roomSceneBattlePopUpTextPrefab == null)
                {
                    // If the prefab at this path is renamed or moved, this property returns null
                    // until the path here is changed to match.
                    Interlocked.CompareExchange(ref Instance._roomSceneBattlePopUpTextPrefab, Resources.Load<GameObject>("Prefabs/Scenes/RoomScene/BattleDamagePopUpTextPro"), null);
                }

                return Instance._roomSceneBattlePopUpTextPrefab;
            }
        }

        public static GameObject CharacterDetailScrollNodePrefab
        {
            get
            {
                if (Instance._characterDetailScrollNodePrefab == null)
                {
                    // This and the next two room scene prefabs are all named ScrollNode but sit in
                    // different folders, so each path must keep its folder.
                    Interlocked.CompareExchange(ref Instance._characterDetailScrollNodePrefab, Resources.Load<GameObject>("Prefabs/Scenes/RoomScene/CharacterDetail/ScrollNode"), null);
                }

                return Instance._characterDetailScrollNodePrefab;
            }
        }

        public static GameObject CharacterPoseBoxScrollNodePrefab
        {
            get
            {
                if (Instance._characterPoseBoxScrollNodePrefab == null)
                {
                    Interlocked.CompareExchange(ref Instance._characterPoseBoxScrollNodePrefab, Resources.Load<GameObject>("Prefabs/Scenes/RoomScene/CharacterPoseBox/ScrollNode"), null);
                }

                return Instance._characterPoseBoxScrollNodePrefab;
            }
        }

        public static GameObject CharacterHomeBoxScrollNodePrefab
        {
            get
            {
                if (Instance._characterHomeBoxScrollNodePrefab == null)
                {
                    Interlocked.CompareExchange(ref Instance._characterHomeBoxScrollNodePrefab, Resources.Load<GameObject>("Prefabs/Scenes/RoomScene/CharacterHomeBox/ScrollNode"), null);
                }

                return Instance._characterHomeBoxScrollNodePrefab;
            }
        }

        public static GameObject DropItemPrefab
        {
            get
            {
                if (Instance._dropItemPrefab == null)
                {
                    // The cached prefab is shared by every caller, so edits to it, rather than to
                    // instantiated copies, affect every later instantiation.
                    Interlocked.CompareExchange(ref Instance._dropItemPrefab, Resources.Load<GameObject>("Prefabs/Scenes/RoomScene/DropItem"), null);
                }

                return Instance._dropItemPrefab;
            }
        }

        public static GameObject EnemyBulletPrefab
        {
            get
            {
                if (Instance._enemyBulletPrefab == null)
                {
                    // Same load-once pattern; after the first successful load, the reference is
                    // reused without another Resources.Load.
                    Interlocked.CompareExchange(ref Instance._enemyBulletPrefab, Resources.Load<GameObject>("Prefabs/Scenes/RoomScene/EnemyBullet"), null);
                }

                return Instance._enemyBulletPrefab;
            }
        }

        /// <summary>
        /// One cache field per property; each starts as null and is written only through
        /// CompareExchange in its property.
        /// </summary>
        private GameObject _mapSceneScrollNodePrefab;
        private GameObject _roomSceneMenuButtonPrefab;
        private GameObject _itemShopSceneScrollNodePrefab;
        private GameObject _photoQuestSceneScrollNodePrefab;
        private GameObject _photoQuestSceneScrollNodesItemPrefab;
        private GameObject _albumSceneScrollNodePrefab;
        private GameObject _roomSceneBattlePopUpTextPrefab;
        private GameObject _characterDetailScrollNodePrefab;
        private GameObject _characterPoseBoxScrollNodePrefab;
        private GameObject _characterHomeBoxScrollNodePrefab;
        private GameObject _dropItemPrefab;
        private GameObject _enemyBulletPrefab;
    }
}

/*
 * Holds the live state of the current map: its type, the ids of characters on it, its enemies and
 * dropped items, the boss encounter progress and the boss HP. NewDefaultInstance starts on the
 * Room map with empty enemy and drop lists and the Room boss at full HP.
 */
using System.Collections.Generic;

namespace Telrinia {
    /// <summary>
    /// ゲームプレイ中にマップが持つ状態を表現するエンティティクラス。
    /// </summary>
    public class MapEntity {
        public MapMasterType MapTypeValue { get; set; }

        public HashSet<string> CharacterIds;

        public List<EnemyEntity> Enemies;

        public List<DropItemEntity> DropItems;

        public float BossEncounterCount;

        public float BossHp;


        private MapEntity() {
        }


        /// <summary>
        /// The collections stay null until they are filled by loading.
        /// </summary>
        public static MapEntity NewInstanceForEs2() {
            return new MapEntity();
        }


        /// <summary>
        /// The given set is stored by reference, so changes the caller makes to it later show up in
        /// this map.
        /// </summary>
        public static MapEntity NewDefaultInstance(HashSet<string> defaultCharacterEntityIdSet) {
            return new MapEntity {
                MapTypeValue = MapMasterType.Room,
                CharacterIds = defaultCharacterEntityIdSet,
                Enemies = new List<EnemyEntity>(),
                DropItems = new List<DropItemEntity>(),
                BossEncounterCount = 0,
                BossHp = MapType.Room.GetBossEnemeyType().MaxHp
            };
        }
    }
}

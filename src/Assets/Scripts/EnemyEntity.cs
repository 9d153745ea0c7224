/*
 * Holds one enemy's live state. The public constructor starts the enemy from master data with full
 * HP, at map slot 0, with a new Guid id and a zero BattleCount. The ES2 factory leaves every field
 * at its default.
 */
using System;

namespace Telrinia {
    /// <summary>
    /// ゲームプレイ中に敵キャラクターが持つ状態を表現するエンティティクラス。
    /// </summary>
    public class EnemyEntity {
        private EnemyEntity() {
        }

        /// <summary>
        /// State and SumInHomeSeconds are not set here, so they keep their default values.
        /// </summary>
        public EnemyEntity(EnemyMasterData type) {
            Id = Guid.NewGuid().ToString();
            EnemyTypeValue = type.Value;
            Hp = type.MaxHp;
            MapPositionIndex = 0;
            BattleCount = 0;
        }

        public static EnemyEntity NewInstanceForEs2() {
            return new EnemyEntity();
        }


        public string Id { get; set; }

        public float SumInHomeSeconds { get; set; }

        public int EnemyTypeValue;

        public float Hp { get; set; }

        public EnemyEntityState State { get; set; }

        public int MapPositionIndex { get; set; }

        /// <summary>
        /// 戦闘中だと1になる。戦闘終了時にはリセットされる。
        /// 戦闘中に増えると敵のHPが増える。
        /// </summary>
        public int BattleCount { get; set; }
    }
}

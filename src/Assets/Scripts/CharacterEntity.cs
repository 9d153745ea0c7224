/*
 * Holds the changeable state of one player character during play. An instance is either created
 * empty by NewInstanceForEs2 or fully filled in by the NewInstance factories. The player-core path
 * and the Guid path both call the three-argument NewInstance, so every starting value is set in
 * that one place.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Telrinia {
    /// <summary>
    /// ゲームプレイ中に主人公キャラクター達が持つ状態を表現するエンティティクラス。
    /// </summary>
    public class CharacterEntity {
        public string Id { get; set; }

        public CharacterMasterType CharactertTypeValue { get; set; }
        public int Level { get; set; }
        public float Hp { get; set; }
        public float AttackPower { get; set; }

        public CharacterEntityState State { get; set; }
        public int MapPositionIndex { get; set; }
        public string attackingEnemyId { get; set; }

        /// <summary>
        /// 経験値
        /// </summary>
        public int Exp { get; set; }

        /// <summary>
        /// どんなポーズを取っているか
        /// </summary>
        public string PoseName { get; set; }

        /// <summary>
        /// 現在のStateに入ってから返還0秒されてから暗い時間が立ったか
        /// </summary>
        public float StateRunSeconds { get; set; }

        public HashSet<string> ItemIds { get; set; }


        /////////////

        private CharacterEntity() {
        }

        /// <summary>
        /// Applies no defaults. Id, PoseName and attackingEnemyId start null and ItemIds is null,
        /// so every field has to be filled before the instance is used.
        /// </summary>
        public static CharacterEntity NewInstanceForEs2() {
            return new CharacterEntity();
        }


        public static CharacterEntity NewInstanceWithPlayerCoreCharacter(PlayerCoreCharacter character) {
            // Copies the type, level and entity id from the core character. Hp and AttackPower are
            // not copied; they are recomputed from the level and the type.
            return NewInstance(character.CharacterType, character.Level, character.CharacterEntityId);
        }


        public static CharacterEntity NewInstance(CharacterMasterType characterMasterType, int level,
            string entityId) {
            // Hp starts at CharacterEntityModel.MaxHP for the given level. State starts at IDLE
            // with StateRunSeconds at zero, and string fields start empty rather than null.
            return new CharacterEntity {
                Id = entityId,
                CharactertTypeValue = characterMasterType,
                Level = level,
                Hp = CharacterEntityModel.MaxHP(level),
                AttackPower = characterMasterType.GetDefaultAttackPower(),
                State = CharacterEntityState.IDLE,
                MapPositionIndex = 0,
                attackingEnemyId = string.Empty,
                Exp = 0,
                PoseName = string.Empty,
                StateRunSeconds = 0.0f,
                ItemIds = new HashSet<string>()
            };
        }

        public static CharacterEntity NewInstance(CharacterMasterType characterMasterType, int level) {
            // Each call generates a new Guid string as the id.
            return NewInstance(characterMasterType, level, Guid.NewGuid().ToString());
        }
    }
}

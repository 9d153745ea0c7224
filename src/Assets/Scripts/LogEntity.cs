/*
 * Records the summary of one play session: start and end times, counts of enemies popped, killed
 * and escaped, per-character kill counts and per-item drop counts. LogEntity.ReConfigure replaces
 * its fields only when all seven loaded values are present. Otherwise it falls back to
 * ReConfigureWithDefault, which NewDefaultInstance also uses, so both lists are non-null after any
 * of these paths. CharacterLogEntity and DropItemLogEntity follow the same load pattern but fill
 * each missing value on its own, with an empty string, -1 or 0.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Telrinia {
    /// <summary>
    /// ゲームプレイ中のログ状態を表現するエンティティクラス。
    /// </summary>
    public class LogEntity {
        private LogEntity() {
        }


        /// <summary>
        /// The two lists stay null until a ReConfigure method runs.
        /// </summary>
        public static LogEntity NewInstanceForEs2() {
            return new LogEntity();
        }


        public void ReConfigure(DateTime? beginDateTime, DateTime? endDateTime,
            int? popCount, int? killedCount, int? escapedCount,
            [CanBeNull] List<CharacterLogEntity> characterLog,
            [CanBeNull] List<DropItemLogEntity> dropItemLog) {
            // A single missing value, such as a null dropItemLog, throws away all the others and
            // resets the whole log.
            if (beginDateTime.HasValue && endDateTime.HasValue &&
                popCount.HasValue && killedCount.HasValue && escapedCount.HasValue &&
                characterLog != null && dropItemLog != null) {
                BeginDateTime = beginDateTime.Value;
                EndDateTime = endDateTime.Value;
                PopCount = popCount.Value;
                KilledCount = killedCount.Value;
                EscapedCount = escapedCount.Value;
                // The lists are stored by reference, so later changes the caller makes to them
                // appear in this log.
                CharacterLog = characterLog;
                DropItemLog = dropItemLog;
            }
            else {
                ReConfigureWithDefault();
            }
        }


        public void ReConfigureWithDefault() {
            // Begin and end both come from their own DateTimeUtils.Now calls, so a reset log
            // describes a session of roughly zero length.
            BeginDateTime = DateTimeUtils.Now();
            EndDateTime = DateTimeUtils.Now();
            PopCount = 0;
            KilledCount = 0;
            EscapedCount = 0;
            CharacterLog = new List<CharacterLogEntity>();
            DropItemLog = new List<DropItemLogEntity>();
        }


        public static LogEntity NewDefaultInstance() {
            var entity = new LogEntity();
            entity.ReConfigureWithDefault();
            return entity;
        }


        public DateTime BeginDateTime { get; set; }

        public DateTime EndDateTime { get; set; }


        /// <summary>
        /// 体力0だと逃げていき、カウントされる。
        /// </summary>
        public int PopCount { get; set; }

        /// <summary>
        /// 体力を削って倒すとカウントされる。
        /// </summary>
        public int KilledCount { get; set; }

        /// <summary>
        /// 敵の体力を0まで削らず、敵がwinatonから画面の左端まで行くと逃げていき、カウントされる。
        /// </summary>
        public int EscapedCount { get; set; }


        /// <summary>
        /// 必ず存在するフィールド。nullならそれだけでバグ。
        /// </summary>
        [NotNull]
        public List<CharacterLogEntity> CharacterLog { get; private set; }

        /// <summary>
        /// 必ず存在するフィールド。nullならそれだけでバグ。
        /// </summary>
        [NotNull]
        public List<DropItemLogEntity> DropItemLog { get; private set; }
    }

    /// <summary>
    /// ゲームプレイ中の個々の主人公キャラクター達に関するログ状態を表現するエンティティクラス。
    /// </summary>
    public class CharacterLogEntity {
        private CharacterLogEntity() {
        }


        public static CharacterLogEntity NewInstanceForEs2() {
            return new CharacterLogEntity();
        }


        public void ReConfigure([CanBeNull] string characterId, int killedCount) {
            // A null id is stored as empty, so CharacterId is never null after this call.
            CharacterId = characterId ?? string.Empty;
            KilledCount = killedCount;
        }


        public static CharacterLogEntity NewInstance([NotNull] string characterId) {
            return new CharacterLogEntity {
                CharacterId = characterId,
                KilledCount = 0
            };
        }


        /// <summary>
        /// 空である以外でnullの場合にはそれだけでバグ。
        /// </summary>
        public string CharacterId {
            get;
            private set;
        }

        public int KilledCount {
            get;
            set;
        }
    }

    /// <summary>
    /// ゲームプレイ中に落ちていたアイテムに関するログ状態を表現するエンティティクラス。
    /// </summary>
    public class DropItemLogEntity {
        private DropItemLogEntity() {
        }


        public static DropItemLogEntity NewInstanceForEs2() {
            return new DropItemLogEntity();
        }


        public void ReConfigure(int? itemTypeId, int? dropCount) {
            // A missing type id becomes -1 and a missing count becomes 0. Unlike LogEntity, each
            // field falls back separately.
            ItemTypeId = itemTypeId.HasValue ? itemTypeId.Value : -1;
            DropCount = dropCount.HasValue ? dropCount.Value : 0;
        }


        public static DropItemLogEntity NewInstance(int itemTypeId) {
            return new DropItemLogEntity {
                ItemTypeId = itemTypeId,
                DropCount = 0
            };
        }


        public int ItemTypeId {
            get;
            private set;
        }

        public int DropCount {
            get;
            set;
        }
    }
}

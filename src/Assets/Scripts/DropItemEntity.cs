/*
 * Holds one item lying on the map: its type, its map slot and the money it gives. NewInstance
 * assigns a new Guid id. ReConfigure either applies all four loaded values or, if any one is
 * missing, resets every field to empty or zero.
 */
using System;

namespace Telrinia {
    /// <summary>
    /// ゲームプレイ中に落ちている物が持つ状態を表現するエンティティクラス。
    /// </summary>
    public class DropItemEntity {
        private DropItemEntity() {
        }


        /// <summary>
        /// Id stays null until ReConfigure runs.
        /// </summary>
        public static DropItemEntity NewInstanceForEs2() {
            return new DropItemEntity();
        }


        public void ReConfigure(string dropItemEntityId, int? itemTypeId, int? mapPositionIndex, int? getMoney) {
            // All or nothing: a null or empty id, or any null number, resets the whole entity
            // instead of applying the values that are present. For example, ("a", 3, null, 50)
            // leaves Id empty and GetMoney at 0.
            if (!string.IsNullOrEmpty(dropItemEntityId) && itemTypeId.HasValue && mapPositionIndex.HasValue &&
                getMoney.HasValue) {
                Id = dropItemEntityId;
                ItemTypeValue = itemTypeId.Value;
                MapPositionIndex = mapPositionIndex.Value;
                GetMoney = getMoney.Value;
            }
            else {
                Id = string.Empty;
                ItemTypeValue = 0;
                MapPositionIndex = 0;
                GetMoney = 0;
            }
        }


        public static DropItemEntity NewInstance(int itemTypeId, int mapPositionIndex, int getMoney) {
            return new DropItemEntity {
                Id = Guid.NewGuid().ToString(),
                ItemTypeValue = itemTypeId,
                MapPositionIndex = mapPositionIndex,
                GetMoney = getMoney
            };
        }


        public string Id { get; set; }

        public int ItemTypeValue { get; set; }

        public int MapPositionIndex { get; set; }

        public int GetMoney { get; set; }
    }
}

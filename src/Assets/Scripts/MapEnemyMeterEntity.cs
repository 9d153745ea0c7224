/*
 * Holds a Level and a Seconds value for one map type. New meters start at level 1 with 21600
 * seconds. ReConfigure applies loaded values only when all three are present and the map type
 * passes IsDefinedType. Otherwise it resets to the Room map with the same starting values.
 */
namespace Telrinia {
    /// <summary>
    /// ゲームプレイ中マップごとに保有しているどのぐらい経ったらボスの出現をチェックするかを求めるクラス
    /// </summary>
    public class MapEnemyMeterEntity {
        private MapEnemyMeterEntity() {
        }


        public static MapEnemyMeterEntity NewInstanceForEs2() {
            return new MapEnemyMeterEntity();
        }


        public void ReConfigure(MapMasterType? mapMasterType, int? level, float? seconds) {
            // A missing level or seconds value discards the loaded map type too and resets all
            // three fields.
            if (mapMasterType.HasValue && level.HasValue && seconds.HasValue && mapMasterType.Value.IsDefinedType()) {
                MapType = mapMasterType.Value;
                Level = level.Value;
                Seconds = seconds.Value;
            }
            else {
                ReConfigureWithDefault();
            }
        }


        public void ReConfigureWithDefault() {
            MapType = MapMasterType.Room;
            Level = 1;
            // Uses the same starting values as NewInstance, so a rejected load matches a new Room
            // meter.
            Seconds = 21600;
        }


        public static MapEnemyMeterEntity NewInstance(MapMasterType mapMasterType) {
            return new MapEnemyMeterEntity {
                MapType = mapMasterType,
                Level = 1,
                Seconds = 21600.0f
            };
        }


        /// <summary>
        /// 必ず存在する事。
        /// </summary>
        public MapMasterType MapType { get; private set; }

        public int Level { get; set; }

        public float Seconds { get; set; }
    }
}

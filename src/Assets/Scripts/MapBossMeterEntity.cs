/*
 * Tracks, for one map type, a Count toward the boss encounter and a CountMax taken from that map's
 * BossEncounterIntervalCount. ReConfigure applies a loaded map type and count only when both are
 * present and the type passes IsDefinedType. Otherwise it resets to the Room map with a zero
 * count. CountMax is looked up from the map data on each ReConfigure or NewInstance rather than
 * restored from saved data.
 */
namespace Telrinia {
    /// <summary>
    /// ゲームプレイ中のどのぐらいにでボスが出るかを求めるカウントを管理するMeter(メーター)を表現するデータ構造。
    /// </summary>
    public class MapBossMeterEntity {
        private MapBossMeterEntity() {
        }


        public static MapBossMeterEntity NewInstanceForEs2() {
            return new MapBossMeterEntity();
        }


        public void ReConfigure(MapMasterType? mapMasterType, float? count) {
            if (mapMasterType.HasValue && count.HasValue && mapMasterType.Value.IsDefinedType()) {
                MapMasterType = mapMasterType.Value;
                // Only the count is restored. CountMax follows the current map data, so a changed
                // interval also applies to meters loaded from earlier saves.
                CountMax = MapType.FindOrDefault(mapMasterType.Value).BossEncounterIntervalCount;
                Count = count.Value;
            }
            else {
                ReConfigureWithDefault();
            }
        }


        public void ReConfigureWithDefault() {
            MapMasterType = Telrinia.MapMasterType.Room;
            // Reads MapMasterType after assigning it, so CountMax is the Room map's interval.
            CountMax = MapType.FindOrDefault(MapMasterType).BossEncounterIntervalCount;
            Count = 0;
        }


        public static MapBossMeterEntity NewInstance(MapMasterType mapMasterType) {
            return new MapBossMeterEntity {
                MapMasterType = mapMasterType,
                CountMax = MapType.FindOrDefault(mapMasterType).BossEncounterIntervalCount,
                Count = 0
            };
        }


        public MapMasterType MapMasterType { get; private set; }

        public float Count { get; set; }

        public float CountMax { get; private set; }
    }
}

/*
 * Converts raw integers to MapMasterType, checking them against the enum's declared members and
 * falling back to Room after an assertion failure. Extension methods provide the membership check
 * and the cast back to int.
 */
using System;

namespace Telrinia {
    /// <summary>
    /// Master から取り出すマップの種類の判別子
    /// </summary>
    public static class MapMasterTypeUtils {

        public const MapMasterType DefaultType = MapMasterType.Room;

        /// <summary>
        /// int を MapMasterType に変換
        /// </summary>
        public static MapMasterType ToMapMasterType(int mapMasterTypeInt) {
            // Casting any int to an enum succeeds in C#, so Enum.IsDefined is what rejects an id
            // with no declared member.
            if (((MapMasterType)mapMasterTypeInt).IsDefinedType()) {
                return (MapMasterType)mapMasterTypeInt;
            }
            AssertUtils.Failure("MapMasterTypeUtils#ToMapMasterType");
            // Room equals DefaultType but is written out here, so changing DefaultType alone does
            // not change this fallback.
            return MapMasterType.Room;
        }
    }

    public static class MapMasterTypeMethods {
        public static bool IsDefinedType(this MapMasterType mapMasterType) {
            return Enum.IsDefined(typeof(MapMasterType), mapMasterType);
        }

        public static int ToIntValue(this MapMasterType mapMasterType) {
            return (int)mapMasterType;
        }
    }
}

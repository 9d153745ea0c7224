/*
 * Converts the set of opened maps to a list of integers for saving and back again; on reading,
 * values that are not defined MapMasterType members are discarded and duplicates collapse into the
 * set.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
    public static class PlayerCoreEntityOpenedMapSetStoreConvertor
    {
        public static List<int> ToRaw(HashSet<MapMasterType> obj)
        {
            return obj
                .Select(MapMasterTypeMethods.ToIntValue)
                .ToList();
        }

        [NotNull]
        public static HashSet<MapMasterType> RawToOpenedMapSet([NotNull] List<int> raw)
        {
            // Each integer is cast first and then checked with IsDefinedType, because casting an
            // undefined number to an enum succeeds without error.
            var openedMaps = raw
                .Select(x => (MapMasterType) x)
                .Where(MapMasterTypeMethods.IsDefinedType)
                .ToList();
            return new HashSet<MapMasterType>(openedMaps);
        }
    }
}

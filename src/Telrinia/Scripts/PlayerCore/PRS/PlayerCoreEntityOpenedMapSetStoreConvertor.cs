using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
    public static class PlayerCoreEntityOpenedMapSetStoreConvertor
    {
        public static List<int> ToRaw(HashSet<MapMasterType> obj)
        {
            var raw = obj
                .Select(MapMasterTypeMethods.ToIntValue)
                .ToList();
            return raw;
        }

        [NotNull]
        public static HashSet<MapMasterType> RawToOpenedMapSet([NotNull] List<int> raw)
        {
            var n = raw
                .Select(x => (MapMasterType) x)
                .Where(MapMasterTypeMethods.IsDefinedType)
                .ToList();
            var hashSet = new HashSet<MapMasterType>(n);
            return hashSet;
        }
    }
}

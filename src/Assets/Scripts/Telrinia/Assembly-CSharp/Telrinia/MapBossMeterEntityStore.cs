/*
 * Saves the boss meter entity, and on load returns the saved one only if it was recorded for the
 * requested map type. Otherwise it starts a new meter for that map.
 */
using JetBrains.Annotations;

namespace Telrinia
{
public static class MapBossMeterEntityStore
{
    private const string Es2SaveKey = "telrinia_ud/ed/MBME";
    private const string Es2SaveTag = "MBMETAG";

    public static void SaveEntity([CanBeNull] MapBossMeterEntity mapBossMeterEntity)
    {
        EasySave2Utils.SaveObject(mapBossMeterEntity, Es2SaveKey, Es2SaveTag);
    }

    [NotNull]
    public static MapBossMeterEntity LoadEntityWithMapType(MapMasterType mapMasterType)
    {
        var loadEntity = EasySave2Utils.LoadObject<MapBossMeterEntity>(Es2SaveKey, Es2SaveTag);
        // A meter saved for a different map is discarded, so switching maps resets the boss meter.
        if (loadEntity != null && loadEntity.MapMasterType == mapMasterType)
        {
            return loadEntity;
        }

        return MapBossMeterEntity.NewInstance(mapMasterType);
    }
}
}

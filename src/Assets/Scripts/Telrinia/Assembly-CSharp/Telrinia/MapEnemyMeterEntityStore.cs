/*
 * Saves the enemy meter entity, and on load returns the saved one only if its MapType equals the
 * requested map. Otherwise it starts a new meter for that map.
 */
using JetBrains.Annotations;

namespace Telrinia
{
public static class MapEnemyMeterEntityStore
{
    private const string Es2SaveKey = "telrinia_ud/ed/MEME";
    private const string Es2SaveTag = "MEMETAG";

    public static void SaveEntity([CanBeNull] MapEnemyMeterEntity mapEnemyMeterEntity)
    {
        EasySave2Utils.SaveObject(mapEnemyMeterEntity, Es2SaveKey, Es2SaveTag);
    }

    [NotNull]
    public static MapEnemyMeterEntity LoadEntityWithMapType(MapMasterType mapMasterType)
    {
        var loadEntity = EasySave2Utils.LoadObject<MapEnemyMeterEntity>(Es2SaveKey, Es2SaveTag);
        // A meter saved for another map is discarded, so changing maps restarts the enemy meter.
        if (loadEntity != null && loadEntity.MapType == mapMasterType)
        {
            return loadEntity;
        }

        return MapEnemyMeterEntity.NewInstance(mapMasterType);
    }
}
}

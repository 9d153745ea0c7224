/*
 * Saves the map entity, and on load keeps the saved one only when it still fits the player's
 * current characters. Otherwise it builds a default map from CharacterModel's default character id
 * set.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
public static class MapEntityStore
{
    private const string Es2SaveKey = "telrinia_ud/ed/ME";
    private const string Es2SaveTag = "METAG";

    public static void SaveEntity([CanBeNull] MapEntity mapEntity)
    {
        EasySave2Utils.SaveObject(mapEntity, Es2SaveKey, Es2SaveTag);
    }

    [NotNull]
    public static MapEntity LoadEntity(IPlayerCoreEntityAccessorReadable playerCoreEntityReader)
    {
        var loadEntity = EasySave2Utils.LoadObject<MapEntity>(Es2SaveKey, Es2SaveTag);

        if (loadEntity != null)
        {
            var characterIds = playerCoreEntityReader.GetCharacterEntityIdsCopied();

            // At least one saved character id must still belong to the player. For example, saved
            // {a, b} against current {b, c} passes, while {a} fails. Enemies and drop items must
            // also be non-null.
            var hasData = loadEntity.CharacterIds != null &&
                          !CollectionUtils.IsNullOrEmpty(
                              loadEntity.CharacterIds.Intersect(characterIds)) &&
                          loadEntity.Enemies != null &&
                          loadEntity.DropItems != null;
            if (hasData)
            {
                return loadEntity;
            }
        }

        return MapEntity.NewDefaultInstance(CharacterModel.GetDefaultCharacterEntityIdSet(playerCoreEntityReader));
    }
}
}

/*
 * Saves and loads the player entity with EasySave2 under one fixed key and tag. Loading falls back
 * to PlayerEntity.NewDefaultInstance when nothing is stored or the stored data fails the checks.
 * Stored item IDs are trimmed to the set of available item IDs that the caller passes in.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Telrinia
{
public static class PlayerEntityStore
{
    private const string Es2SaveKey = "telrinia_ud/ed/PE";
    private const string Es2SaveTag = "PETAG";

    public static void SaveEntity([CanBeNull] PlayerEntity playerEntity)
    {
        EasySave2Utils.SaveObject(playerEntity, Es2SaveKey, Es2SaveTag);
    }

    [NotNull]
    public static PlayerEntity LoadEntity([NotNull] HashSet<string> availableItemEntityIdSet)
    {
        var loadEntity = EasySave2Utils.LoadObject<PlayerEntity>(Es2SaveKey, Es2SaveTag);
        if (loadEntity != null)
        {
            // Stored data is rejected if any of the three collections is null or if the stored map
            // value is not a defined MapMasterType.
            var hasData = loadEntity.ItemIds != null &&
                          loadEntity.ApiSentResolvedQuests != null &&
                          loadEntity.ApiSentConsumedPaidItemIds != null &&
                          Enum.IsDefined(typeof(MapMasterType), loadEntity.MapTypeValue);
            if (hasData)
            {
                // 持ってるアイテムのIDがリストしてあるアイテムのIDに無い場合は除外
                loadEntity.ItemIds.IntersectWith(availableItemEntityIdSet);
                return loadEntity;
            }
        }

        return PlayerEntity.NewDefaultInstance();
    }
}
}

/*
 * Saves the character entity list and, on load, reconciles it with the player's current characters
 * and valid item ids. LoadEntityList drops unusable saved entries, adds a default entity for each
 * character left without one, then trims item ids. If the list is still empty, it returns a single
 * entity for the player's first character.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
public static class CharacterEntityStore
{
    private const string Es2SaveKey = "telrinia_ud/ed/CE";
    private const string Es2SaveTag = "CETAG";

    public static void SaveEntityList([CanBeNull] List<CharacterEntity> characterEntityList)
    {
        EasySave2Utils.SaveList(characterEntityList, Es2SaveKey, Es2SaveTag);
    }

    [NotNull]
    public static List<CharacterEntity> LoadEntityList(
        [NotNull] IPlayerCoreEntityAccessorReadable playerCoreEntityReader,
        [NotNull] HashSet<string> availableItemEntityIdSet)
    {
        var loadedEntities = EasySave2Utils.LoadList<CharacterEntity>(Es2SaveKey, Es2SaveTag) ??
                             new List<CharacterEntity>();

        var availableCharacters = playerCoreEntityReader.GetCharactersShallowCopied();

        // This query is deferred, so it runs again for every Contains below and again for the
        // Except.
        var availableCharacterEntityIds = availableCharacters.Select(x => x.CharacterEntityId);

        // IDやItemのsetがnullなら除外．また，エンティティのIDが使えるキャラクターのものでない場合も除外．
        var loadedValidEntities = loadedEntities
            .Where(x => x.Id != null)
            .Where(x => x.ItemIds != null)
            .Where(x => availableCharacterEntityIds.Contains(x.Id))
            .ToList();

        // エンティティとして保持できていないキャラクターにはデフォルトのエンティティを用意する。
        var invalidCharacterEntityIds = availableCharacterEntityIds
            .Except(loadedValidEntities.Select(x => x.Id));

        // Except yields each missing id once, so each uncovered character gets exactly one default
        // entity built from its core data.
        invalidCharacterEntityIds
            .Select(x => availableCharacters.Find(y => y.CharacterEntityId == x))
            .IgnoreNull()
            .ForEach((i, character) =>
            {
                var entity = CharacterEntity.NewInstanceWithPlayerCoreCharacter(character);
                loadedValidEntities.Add(entity);
            });

        // Example: the player has A and B, and the save has entities for A, for an unowned X, and
        // one with a null id. X and the null-id entry are dropped, B gets a default, and then A
        // and B lose any item ids not in availableItemEntityIdSet.
        if (loadedValidEntities.Count >= 1)
        {
            loadedValidEntities.ForEach(entity =>
            {
                // 持ってるアイテムのIDがリストしてあるアイテムのIDに無い場合は除外
                entity.ItemIds.IntersectWith(availableItemEntityIdSet);
            });
            return loadedValidEntities;
        }

        // This is reached only when nothing was loaded and no available character produced a
        // default. The entity returned here skips the item-id trimming.
        var firstCharacter = playerCoreEntityReader.GetFirstCharacter();
        return new List<CharacterEntity>
        {
            CharacterEntity.NewInstanceWithPlayerCoreCharacter(firstCharacter)
        };
    }
}
}

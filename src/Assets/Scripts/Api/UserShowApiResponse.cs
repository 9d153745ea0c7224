/*
 * Response of /user/show. Check validates the raw lists and, only when it returns true, stores a
 * cleaned copy in ValidatedResult. Validation fails on a null result_type, result, characters,
 * items or photo_quests list, on a negative total_currency, or when no character survives
 * filtering. Dropped items and photo quests, unlike characters, never cause a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
    [Serializable]
    public class UserShowApiResponse : BasicApiResponse
    {
        [CanBeNull]
        public UserShowApiResponseResult result;

        [NotNull]
        public ValidatedUserShowApiResponseResult ValidatedResult;

        public override bool Check()
        {
            if (!base.Check())
            {
                return false;
            }

            if (result == null)
            {
                return false;
            }

            if (result.characters == null)
            {
                return false;
            }

            if (result.items == null)
            {
                return false;
            }

            if (result.photo_quests == null)
            {
                return false;
            }

            // Zero currency is allowed; only negative totals fail.
            if (result.total_currency < 0)
            {
                return false;
            }

            // Characters are cast from int without a range check and kept only where IsDefinedType
            // returns true, so undefined ids shrink the list instead of failing the response.
            // Items with a negative id and photo quests with an id of 0 or less become null and
            // are removed by IgnoreNull. Duplicates are then matched by UserItemId or
            // PhotoQuestId.
            var validatedResult = new ValidatedUserShowApiResponseResult
            {
                Characters = result.characters
                    .Select(characterInt => (CharacterMasterType) characterInt)
                    .Where(CharacterMasterTypeMethods.IsDefinedType)
                    .ToList(),
                Items = result.items
                    .Select(item =>
                    {
                        if (item.user_item_id < 0 ||
                            item.item_id < 0)
                        {
                            return null;
                        }

                        return new ValidatedUserShowApiResponseResultItem
                        {
                            UserItemId = item.user_item_id,
                            ItemId = item.item_id,
                            Consumed = item.consumed == 1
                        };
                    })
                    .IgnoreNull()
                    .DistinctForIEquatable()
                    .ToList(),
                PhotoQuests = result.photo_quests
                    .Select(item =>
                    {
                        // Stricter than the item check: a photo quest id of 0 is rejected as well,
                        // so only positive ids remain.
                        if (item.photo_quest_id <= 0)
                        {
                            return null;
                        }

                        return new ValidatedUserShowApiResponseResultPhotoQuest
                        {
                            PhotoQuestId = item.photo_quest_id
                        };
                    })
                    .IgnoreNull()
                    .DistinctForIEquatable()
                    .ToList(),
                TotalCurrency = result.total_currency
            };

            // Only the character list must be non-empty; this guarantees GetFirstCharacterType an
            // element after a successful Check.
            if (validatedResult.Characters.Count == 0)
            {
                return false;
            }

            ValidatedResult = validatedResult;

            return true;
        }
    }

    [Serializable]
    public class UserShowApiResponseResult
    {
        public List<int> characters;
        public List<UserShowApiResponseResultItem> items;
        public List<UserShowApiResponseResultPhotoQuest> photo_quests;
        public int total_currency;
    }

    [Serializable]
    public class UserShowApiResponseResultItem
    {
        public int user_item_id;
        public int item_id;
        public int consumed;
    }

    [Serializable]
    public class UserShowApiResponseResultPhotoQuest
    {
        public int photo_quest_id;
    }
}

/*
 * Typed results produced by UserShowApiResponse.Check. The item and photo quest classes implement
 * IEquatable so that DistinctForIEquatable can match duplicates. Items compare by UserItemId
 * alone, ignoring ItemId and Consumed, and photo quests compare by PhotoQuestId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrinia
{
    public class ValidatedUserShowApiResponseResult
    {
        public List<CharacterMasterType> Characters;
        public List<ValidatedUserShowApiResponseResultItem> Items;
        public List<ValidatedUserShowApiResponseResultPhotoQuest> PhotoQuests;
        public int TotalCurrency;

        /// <summary>
        /// Returns the first surviving character in the order the server listed them. First throws
        /// on an empty list, but Check assigns only results whose Characters is non-empty.
        /// </summary>
        public CharacterMasterType GetFirstCharacterType()
        {
            return Characters.First();
        }
    }

    public class ValidatedUserShowApiResponseResultItem : IEquatable<ValidatedUserShowApiResponseResultItem>
    {
        public int UserItemId;
        public int ItemId;
        public bool Consumed;

        public bool Equals(ValidatedUserShowApiResponseResultItem other)
        {
            if (other == null)
            {
                return false;
            }

            return UserItemId == other.UserItemId;
        }
    }

    public class
        ValidatedUserShowApiResponseResultPhotoQuest : IEquatable<ValidatedUserShowApiResponseResultPhotoQuest>
    {
        public int PhotoQuestId;

        public bool Equals(ValidatedUserShowApiResponseResultPhotoQuest other)
        {
            if (other == null)
            {
                return false;
            }

            return PhotoQuestId == other.PhotoQuestId;
        }
    }
}

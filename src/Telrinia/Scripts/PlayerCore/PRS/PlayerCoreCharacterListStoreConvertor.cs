/*
 * Converts the player's character list to and from a list of string-to-string dictionaries held in
 * ES2Dictionary_StringString_Wrapper objects for saving. ToRaw writes three text fields per
 * character. RawToCharacterList maps each raw entry back through RawToCharacter and keeps only the
 * entries that parse, so bad saved data is dropped and never raises an error.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
    public static class PlayerCoreCharacterListStoreConvertor
    {
        /// <summary>
        /// These three key names are shared by ToRaw and RawToCharacter; changing any of them makes
        /// previously saved entries unreadable, and RawToCharacter then silently drops those
        /// entries.
        /// </summary>
        private const string CharacterListElementCharacterEntityIdKey = "CHARACTER_ENTITY_ID";
        private const string CharacterListElementCharacterTypeIdKey = "CHARACTER_TYPE_ID";
        private const string CharacterListElementLevelKey = "LEVEL";

        public static List<ES2Dictionary_StringString_Wrapper> ToRaw(PlayerCoreCharacterList obj)
        {
            return obj.List
                .Select(character => new ES2Dictionary_StringString_Wrapper
                {
                    Dictionary = new Dictionary<string, string>{
                        {CharacterListElementCharacterEntityIdKey, character.CharacterEntityId},
                        {CharacterListElementCharacterTypeIdKey, CharacterMasterTypeMethods.ToIntValue(character.CharacterType).ToString()},
                        {CharacterListElementLevelKey, character.Level.ToString()},
                    }
                })
                .ToList();
        }

        [CanBeNull]
        public static PlayerCoreCharacter RawToCharacter(ES2Dictionary_StringString_Wrapper raw)
        {
            // GetObjectOrNull returns null for an absent key, and StringUtils.ToIntOrNull then
            // yields null, so a missing field and a non-numeric field are handled alike.
            var characterType = StringUtils.ToIntOrNull(raw.Dictionary
                .GetObjectOrNull(CharacterListElementCharacterTypeIdKey));
            var characterEntityId = raw.Dictionary
                .GetObjectOrNull(CharacterListElementCharacterEntityIdKey);
            var level = StringUtils.ToIntOrNull(raw.Dictionary
                .GetObjectOrNull(CharacterListElementLevelKey));

            if (characterType != null)
            {
                // The integer is cast to CharacterMasterType before the check, so a number with no
                // defined enum member, or an empty entity id, or a missing level, all lead to a
                // null result instead of a broken character.
                if (CharacterMasterTypeMethods.IsDefinedType((CharacterMasterType) characterType.Value)
                    && !string.IsNullOrEmpty(characterEntityId)
                    && level != null)
                {
                    return PlayerCoreCharacter.NewInstance(
                        characterEntityId,
                        (CharacterMasterType) characterType.Value,
                        level.Value
                    );
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        [NotNull]
        public static PlayerCoreCharacterList RawToCharacterList([NotNull] List<ES2Dictionary_StringString_Wrapper> raw)
        {
            // Null results are filtered out, so the returned list can be shorter than raw; for
            // example, three raw entries where one lacks LEVEL give a list of two characters.
            var characterList = raw
                .Select(RawToCharacter)
                .IgnoreNull()
                .ToList();
            return PlayerCoreCharacterList.NewInstance(characterList);
        }
    }
}

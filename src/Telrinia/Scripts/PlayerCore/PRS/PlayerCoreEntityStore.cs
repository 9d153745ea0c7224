/*
 * Saves and loads the player's core data (characters, two integer balances, item maps, opened
 * maps, resolved quests and photo file names) through EasySave2Utils. Saving writes each selected
 * part three times, under its base key plus the suffixes _1, _2 and _3, using the convertor
 * classes to turn domain objects into lists, dictionaries or plain values. Loading tries the three
 * copies in order and takes the first one found. It then passes every part through a validation
 * helper that swaps missing or unreadable data for a usable default, so a first launch or damaged
 * storage still yields a working entity. The Save* and Load* helpers at the bottom share the
 * key-suffix and retry constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
    public static class PlayerCoreEntityStore
    {
        // key 文字列の最初に "telrinia_ud/" をつけている。
        // "ud" は "user_data" を短縮したものである。

        // 1回なら書き込みに失敗しても、2回目3回目で失敗しないかもしれないので、3重で保存することにしている。

        private const string Es2SaveCharacterListKey = "telrinia_ud/pcd/PCE_CL1";
        private const string Es2SaveGodMoneyKey = "telrinia_ud/pcd/PCE_GM1";
        private const string Es2SaveGachaPointKey = "telrinia_ud/pcd/PCE_GP1";
        private const string Es2SaveItemMapKey = "telrinia_ud/pcd/PCE_IM1";
        private const string Es2SaveOpenedMapListKey = "telrinia_ud/pcd/PCE_OML1";
        private const string Es2SavePaidItemMapKey = "telrinia_ud/pcd/PCE_PIM1";
        private const string Es2SaveResolvedQuestListKey = "telrinia_ud/pcd/PCE_RQL1";
        private const string Es2SavePhotoQuestIdToPhotographedFileNameMapKey = "telrinia_ud/pcd/PCE_QITPFNM1";

        // 1回なら失敗するかもしれないので、3回までは再チャレンジしてみることにする。
        private const string FirstPathSuffix = "_1";
        /// <summary>
        /// Appended to every base key, so for example the god money value is stored under
        /// Es2SaveGodMoneyKey followed by _1, _2 and _3.
        /// </summary>
        private const string SecondPathSuffix = "_2";
        private const string ThirdPathSuffix = "_3";
        /// <summary>
        /// Passed as retryTimes to every EasySave2Utils save call, once for each of the three
        /// copies.
        /// </summary>
        private const int SaveRetryTimes = 3;

        /// <summary>
        /// A null entity writes nothing. Each content flag is checked on its own, so only the
        /// selected parts are written and every unselected key keeps whatever value it already
        /// held.
        /// </summary>
        public static void SavePlayerCoreEntity([CanBeNull] PlayerCoreEntity entity,
            PlayerCoreEntityStoreContentKindOptions contentKindOptions)
        {
            if (entity == null)
            {
                return;
            }

            // ContainsFlag needs all bits of the tested flag to be set in contentKindOptions.
            if (contentKindOptions
                .ContainsFlag(PlayerCoreEntityStoreContentKindOptions.CharacterList))
            {
                var raw = PlayerCoreCharacterListStoreConvertor.ToRaw(entity.CharacterList);
                SaveList(raw, Es2SaveCharacterListKey);
            }

            if (contentKindOptions
                .ContainsFlag(PlayerCoreEntityStoreContentKindOptions.GodMoney))
            {
                var value = entity.GodMoney;
                // SaveValue is generic over structs, but LoadPlayerCoreEntity reads this key back
                // as int, so the stored type must stay int.
                SaveValue(value, Es2SaveGodMoneyKey);
            }

            if (contentKindOptions
                .ContainsFlag(PlayerCoreEntityStoreContentKindOptions.GachaPoint))
            {
                var value = entity.GachaPoint;
                SaveValue(value, Es2SaveGachaPointKey);
            }

            if (contentKindOptions
                .ContainsFlag(PlayerCoreEntityStoreContentKindOptions.ItemMap))
            {
                var raw = PlayerCoreItemMapStoreConvertor.ToRaw(entity.ItemMap);
                SaveDictionary(raw, Es2SaveItemMapKey);
            }

            if (contentKindOptions
                .ContainsFlag(PlayerCoreEntityStoreContentKindOptions.OpenedMapList))
            {
                var raw = PlayerCoreEntityOpenedMapSetStoreConvertor.ToRaw(entity.OpenedMapSet);
                SaveList(raw, Es2SaveOpenedMapListKey);
            }

            if (contentKindOptions
                .ContainsFlag(PlayerCoreEntityStoreContentKindOptions.PaidItemMap))
            {
                var raw = PlayerCorePaidItemMapStoreConvertor.ToRaw(entity.PaidItemMap);
                SaveDictionary(raw, Es2SavePaidItemMapKey);
            }

            if (contentKindOptions
                .ContainsFlag(PlayerCoreEntityStoreContentKindOptions.ResolvedQuestList))
            {
                // The set is flattened to a list for storage; order has no meaning, and
                // GetValidatedResolvedQuestSetElseDefault rebuilds a set on load.
                var raw = entity.ResolvedQuestSet.ToList();
                SaveList(raw, Es2SaveResolvedQuestListKey);
            }

            if (contentKindOptions
                .ContainsFlag(PlayerCoreEntityStoreContentKindOptions
                    .PhotoQuestIdToPhotographedFileNameMap))
            {
                // A fresh Dictionary<int, string> is built because SaveDictionary takes a
                // Dictionary argument.
                var raw = new Dictionary<int, string>(entity.PhotoQuestIdToPhotographedFileNameMap);
                SaveDictionary(raw, Es2SavePhotoQuestIdToPhotographedFileNameMapKey);
            }
        }

        /// <summary>
        /// Loads all eight parts regardless of which were saved; any part may come back null. Every
        /// collection then passes through a validation helper, so the result is never null. God
        /// money and gacha point skip validation and become 0 when all three copies are missing.
        /// </summary>
        [NotNull]
        public static PlayerCoreEntity LoadPlayerCoreEntity()
        {
            var rawCharacterList = LoadList<ES2Dictionary_StringString_Wrapper>(Es2SaveCharacterListKey);
            // LoadValue returns default(int), which is 0, when no copy exists, so a missing
            // balance cannot be told apart from a stored zero.
            var rawGodMoney = LoadValue<int>(Es2SaveGodMoneyKey);
            var rawGachaPoint = LoadValue<int>(Es2SaveGachaPointKey);
            var rawItemMap = LoadDictionary<string, ES2Dictionary_StringString_Wrapper>(Es2SaveItemMapKey);
            var rawOpenedMapList = LoadList<int>(Es2SaveOpenedMapListKey);
            var rawPaidItemMap = LoadDictionary<int, ES2Dictionary_StringString_Wrapper>(Es2SavePaidItemMapKey);
            var rawResolvedQuestList = LoadList<int>(Es2SaveResolvedQuestListKey);
            var rawPhotoQuestIdToPhotographedFileNameMap =
                LoadDictionary<int, string>(Es2SavePhotoQuestIdToPhotographedFileNameMapKey);

            var validatedCharacterList =
                GetValidatedCharacterListElseDefalt(rawCharacterList);

            var validatedItemMap = GetValidatedItemMapElseDefalt(rawItemMap);

            var validatedOpenedMapList =
                GetValidatedOpenedMapListElseDefault(rawOpenedMapList);

            var validatedPaidItemMap =
                GetValidatedPaidItemMapElseDefalt(rawPaidItemMap);

            var validatedResolvedQuestSet =
                GetValidatedResolvedQuestSetElseDefault(rawResolvedQuestList);

            var validatedPhotoQuestIdToPhotographedFileNameMap =
                GetValidatedPhotoQuestIdToPhotographedFileNameMapElseDefault(rawPhotoQuestIdToPhotographedFileNameMap);

            return PlayerCoreEntity.NewInstance(
                validatedCharacterList,
                rawGodMoney,
                rawGachaPoint,
                validatedItemMap,
                validatedOpenedMapList,
                validatedPaidItemMap,
                validatedResolvedQuestSet,
                validatedPhotoQuestIdToPhotographedFileNameMap
            );
        }

        #region 取得に失敗したとしても、その値を無視する処理（最悪は何も取得できなかったとしても初期値として動作しうる）

        [NotNull]
        private static PlayerCoreCharacterList GetValidatedCharacterListElseDefalt(
            [CanBeNull] List<ES2Dictionary_StringString_Wrapper> rawCharacterList)
        {
            // A null list from LoadList is replaced by an empty one, and malformed entries are
            // dropped during conversion.
            var characterList = PlayerCoreCharacterListStoreConvertor
                .RawToCharacterList(rawCharacterList ?? new List<ES2Dictionary_StringString_Wrapper>());

            // An empty result, whether from no save data or from every entry being invalid, is
            // replaced by one level-1 Mike character with a new Guid id. That id is only kept if
            // the entity is later saved with the CharacterList flag; otherwise a different id is
            // generated on every load.
            if (characterList.List.Count >= 1)
            {
                return characterList;
            }
            else
            {
                var newList = new List<PlayerCoreCharacter>();
                newList.Add(PlayerCoreCharacter.NewInstance(
                    Guid.NewGuid().ToString(),
                    CharacterMasterType.Mike,
                    level: 1));
                var defaultCharacterList = PlayerCoreCharacterList.NewInstance(newList);
                return defaultCharacterList;
            }
        }

        [NotNull]
        private static PlayerCoreItemMap GetValidatedItemMapElseDefalt(
            [CanBeNull] Dictionary<string, ES2Dictionary_StringString_Wrapper> rawItemMap)
        {
            // A missing map becomes an empty one, and entries whose ITEM_ID does not parse are
            // dropped by RawToItemMap.
            return PlayerCoreItemMapStoreConvertor
                .RawToItemMap(rawItemMap ?? new Dictionary<string, ES2Dictionary_StringString_Wrapper>());
        }

        [NotNull]
        private static HashSet<MapMasterType> GetValidatedOpenedMapListElseDefault([CanBeNull] List<int> openedMapList)
        {
            var openedMapSet = PlayerCoreEntityOpenedMapSetStoreConvertor
                .RawToOpenedMapSet(openedMapList ?? new List<int>());

            // Room is added to a non-empty set as well, so after loading the set always contains
            // Room; HashSet.Add ignores it if it is already present.
            if (openedMapSet.Count >= 1)
            {
                openedMapSet.Add(MapMasterType.Room);
                return openedMapSet;
            }
            else
            {
                // なんらかのマップは開いていることを保証しないといけない
                var defaultOpenedMapSet = new HashSet<MapMasterType>();
                defaultOpenedMapSet.Add(MapMasterType.Room);
                return defaultOpenedMapSet;
            }
        }

        [NotNull]
        private static PlayerCorePaidItemMap GetValidatedPaidItemMapElseDefalt(
            [CanBeNull] Dictionary<int, ES2Dictionary_StringString_Wrapper> rawPaidItemMap)
        {
            // A missing paid item map becomes an empty one before conversion.
            return PlayerCorePaidItemMapStoreConvertor
                .RawToPaidItemMap(rawPaidItemMap ?? new Dictionary<int, ES2Dictionary_StringString_Wrapper>());
        }

        [NotNull]
        private static HashSet<int> GetValidatedResolvedQuestSetElseDefault([CanBeNull] List<int> resolvedQuestList)
        {
            if (resolvedQuestList == null)
            {
                resolvedQuestList = new List<int>();
            }

            // Duplicate quest ids in the saved list collapse to one entry.
            return new HashSet<int>(resolvedQuestList);
        }

        [NotNull]
        private static Dictionary<int, string> GetValidatedPhotoQuestIdToPhotographedFileNameMapElseDefault(
            [CanBeNull] IDictionary<int, string> photoQuestIdToPhotographedFileNameMap)
        {
            // 値が取得できないなら空が設定される。
            if (photoQuestIdToPhotographedFileNameMap == null)
            {
                return new Dictionary<int, string>();
            }

            // The loaded data is copied into a new Dictionary, and the result is returned.
            return new Dictionary<int, string>(photoQuestIdToPhotographedFileNameMap);
        }

        #endregion


        #region プリミティブな形式のデータについて、共通した保存／読み込み処理

        /// <summary>
        /// An empty key writes nothing. The copies are written in the order _1, _2, _3, and writing
        /// stops at the first copy whose retries all fail. For example, if _2 fails, _1 holds the
        /// new value while _2 and _3 keep the old one; LoadValue reads _1 first, so the new value
        /// still wins.
        /// </summary>
        private static void SaveValue<T>(T value, [NotNull] string key)
            where T : struct
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            var key1 = key + FirstPathSuffix;
            var key2 = key + SecondPathSuffix;
            var key3 = key + ThirdPathSuffix;

            if (!EasySave2Utils.SaveValueRetryable<T>(value, key1,
                tag: null, retryTimes: SaveRetryTimes))
            {
                return;
            }

            if (!EasySave2Utils.SaveValueRetryable<T>(value, key2,
                tag: null, retryTimes: SaveRetryTimes))
            {
                return;
            }

            EasySave2Utils.SaveValueRetryable<T>(value, key3,
                tag: null, retryTimes: SaveRetryTimes);
        }

        /// <summary>
        /// Returns the first copy that exists, checked in the order _1, _2, _3, and falls back to
        /// default(T) when none of them does.
        /// </summary>
        private static T LoadValue<T>([NotNull] string key)
            where T : struct
        {
            var key1 = key + FirstPathSuffix;
            var key2 = key + SecondPathSuffix;
            var key3 = key + ThirdPathSuffix;

            // キーが存在しなかったなどの場合は null が返される。

            var value1 = EasySave2Utils.LoadValue<T>(key1);
            if (value1 != null)
            {
                return value1.Value;
            }

            var value2 = EasySave2Utils.LoadValue<T>(key2);
            if (value2 != null)
            {
                return value2.Value;
            }

            var value3 = EasySave2Utils.LoadValue<T>(key3);
            if (value3 != null)
            {
                return value3.Value;
            }

            return default(T);
        }

        // List

        private static void SaveList<T>([CanBeNull] List<T> value, [NotNull] string key)
        {
            // A null list or an empty key writes nothing, so the previous saved copies stay in
            // place. Otherwise this follows the same ordered, stop-at-first-failure pattern as
            // SaveValue.
            if (value == null || string.IsNullOrEmpty(key))
            {
                return;
            }

            var key1 = key + FirstPathSuffix;
            var key2 = key + SecondPathSuffix;
            var key3 = key + ThirdPathSuffix;

            if (!EasySave2Utils.SaveListRetryable<T>(value, key1,
                tag: null, retryTimes: SaveRetryTimes))
            {
                return;
            }

            if (!EasySave2Utils.SaveListRetryable<T>(value, key2,
                tag: null, retryTimes: SaveRetryTimes))
            {
                return;
            }

            EasySave2Utils.SaveListRetryable<T>(value, key3,
                tag: null, retryTimes: SaveRetryTimes);
        }

        /// <summary>
        /// Unlike LoadValue, this returns null when none of the three copies exists, so every
        /// caller must supply its own default.
        /// </summary>
        [CanBeNull]
        private static List<T> LoadList<T>([NotNull] string key)
        {
            var key1 = key + FirstPathSuffix;
            var key2 = key + SecondPathSuffix;
            var key3 = key + ThirdPathSuffix;

            // キーが存在しなかったなどの場合は null が返される。

            var value1 = EasySave2Utils.LoadList<T>(key1);
            if (value1 != null)
            {
                return value1;
            }

            var value2 = EasySave2Utils.LoadList<T>(key2);
            if (value2 != null)
            {
                return value2;
            }

            var value3 = EasySave2Utils.LoadList<T>(key3);
            return value3;
        }

        // Dictionary

        private static void SaveDictionary<TK, TV>([CanBeNull] Dictionary<TK, TV> value, [NotNull] string key)
        {
            // Same rules as SaveList: a null dictionary or an empty key is skipped, and the copies
            // are written in order until one fails.
            if (value == null || string.IsNullOrEmpty(key))
            {
                return;
            }

            var key1 = key + FirstPathSuffix;
            var key2 = key + SecondPathSuffix;
            var key3 = key + ThirdPathSuffix;

            if (!EasySave2Utils.SaveDictionaryRetryable<TK, TV>(value, key1,
                tag: null, retryTimes: SaveRetryTimes))
            {
                return;
            }

            if (!EasySave2Utils.SaveDictionaryRetryable<TK, TV>(value, key2,
                tag: null, retryTimes: SaveRetryTimes))
            {
                return;
            }

            EasySave2Utils.SaveDictionaryRetryable<TK, TV>(value, key3,
                tag: null, retryTimes: SaveRetryTimes);
        }

        /// <summary>
        /// Returns the first copy found, or null when all three are missing; the GetValidated
        /// helpers turn null into an empty map.
        /// </summary>
        [CanBeNull]
        private static Dictionary<TK, TV> LoadDictionary<TK, TV>([NotNull] string key)
        {
            var key1 = key + FirstPathSuffix;
            var key2 = key + SecondPathSuffix;
            var key3 = key + ThirdPathSuffix;

            // キーが存在しなかったなどの場合は null が返される。

            var value1 = EasySave2Utils.LoadDictionary<TK, TV>(key1);
            if (value1 != null)
            {
                return value1;
            }

            var value2 = EasySave2Utils.LoadDictionary<TK, TV>(key2);
            if (value2 != null)
            {
                return value2;
            }

            var value3 = EasySave2Utils.LoadDictionary<TK, TV>(key3);
            return value3;
        }

        #endregion
    }
}

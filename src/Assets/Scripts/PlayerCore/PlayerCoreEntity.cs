/*
 * Holds the player data that must be set up at game start, as plain objects that can only be
 * created through static NewInstance factories because every constructor is private.
 * PlayerCoreEntity.NewInstance gathers a character list, two currency counts, an item map, opened
 * maps, a paid item map, resolved quests and photo-quest file names into one object, and rejects
 * an empty character list. Each wrapper stores the list or dictionary it is given by reference, so
 * the caller and the entity share the same collection. The NotNull marks only inform static
 * analysis and are not checked at runtime.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// ゲーム開始時に初期化が必要なプレイヤーデータ
    /// </summary>
    public class PlayerCoreEntity
    {
        /// <summary>
        /// Private, so instances come only from NewInstance, which enforces the
        /// at-least-one-character rule.
        /// </summary>
        PlayerCoreEntity() {} 

        public static PlayerCoreEntity NewInstance(
            PlayerCoreCharacterList characterList,
            int godMoney,
            int gachaPoint,
            PlayerCoreItemMap itemMap,
            [NotNull] HashSet<MapMasterType> openedMapSet,
            PlayerCorePaidItemMap paidItemMap,
            [NotNull] HashSet<int> resolvedQuestSet,
            [NotNull] Dictionary<int, string> photoQuestIdToPhotographedFileNameMap
        )
        {
            // An empty list (Count 0) throws ArgumentException; a null characterList or null List
            // fails here with NullReferenceException instead.
            if (characterList.List.Count == 0)
                throw new ArgumentException("キャラクターはどんな場合でも1体以上必要です。");

            // Collections are assigned as passed, not copied, so later changes by the caller show
            // up in this entity.
            return new PlayerCoreEntity
            {
                CharacterList = characterList,
                GodMoney = godMoney,
                GachaPoint = gachaPoint,
                ItemMap = itemMap,
                OpenedMapSet = openedMapSet,
                PaidItemMap = paidItemMap,
                ResolvedQuestSet = resolvedQuestSet,
                PhotoQuestIdToPhotographedFileNameMap = photoQuestIdToPhotographedFileNameMap
            };
        }

        /// <summary>
        /// The private setter only stops the wrapper being replaced; the characters inside it can
        /// still be added or removed through its public List field.
        /// </summary>
        public PlayerCoreCharacterList CharacterList { get; private set; }

        /// <summary>
        /// GodMoney and GachaPoint have public setters with no range check, so any int, including a
        /// negative one, can be stored.
        /// </summary>
        public int GodMoney { get; set; }

        public int GachaPoint { get; set; }

        public PlayerCoreItemMap ItemMap { get; private set; }

        [NotNull]
        public HashSet<MapMasterType> OpenedMapSet { get; private set; }

        public PlayerCorePaidItemMap PaidItemMap { get; private set; }

        [NotNull]
        public HashSet<int> ResolvedQuestSet { get; private set; }

        /// <summary>
        /// Unlike the other collections, this map has a public setter, so it can be replaced after
        /// creation, and nothing checks the new value for null.
        /// </summary>
        [NotNull]
        public Dictionary<int, string> PhotoQuestIdToPhotographedFileNameMap { get; set; }
    }

    /// <summary>
    /// プレイヤーのキャラクター情報
    /// </summary>
    public class PlayerCoreCharacterList
    {
        /// <summary>
        /// A public mutable field; the wrapper adds no checks, so the non-empty rule holds only at
        /// the moment PlayerCoreEntity.NewInstance is called.
        /// </summary>
        [NotNull]
        public List<PlayerCoreCharacter> List;

        PlayerCoreCharacterList() {}
        public static PlayerCoreCharacterList NewInstance([NotNull] List<PlayerCoreCharacter> list)
        {
            return new PlayerCoreCharacterList
            {
                List = list,
            };
        }
    }

    public class PlayerCoreCharacter
    {
        [NotNull]
        public string CharacterEntityId;

        public CharacterMasterType CharacterType;

        public int Level;

        PlayerCoreCharacter() {}
        public static PlayerCoreCharacter NewInstance([NotNull] string characterEntityId, CharacterMasterType characterType, int level)
        {
            return new PlayerCoreCharacter
            {
                CharacterEntityId = characterEntityId,
                CharacterType = characterType,
                Level = level
            };
        }
    }

    public class PlayerCoreItemMap
    {
        [NotNull]
        public Dictionary<string, PlayerCoreItem> Map;

        PlayerCoreItemMap() {}
        
        /// <summary>
        /// Keyed by string while PlayerCoreItem holds an int ItemId; nothing here ties the key to
        /// that ItemId.
        /// </summary>
        public static PlayerCoreItemMap NewInstance([NotNull] Dictionary<string, PlayerCoreItem> map) {
            return new PlayerCoreItemMap
            {
                Map = map
            };
        }
    }

    public class PlayerCoreItem
    {
        public int ItemId;
        
        PlayerCoreItem() {}
        public static PlayerCoreItem NewInstance(int itemId)
        {
            return new PlayerCoreItem
            {
                ItemId = itemId
            };
        }
    }

    public class PlayerCorePaidItemMap
    {
        [NotNull]
        public Dictionary<int, PlayerCorePaidItem> Map;

        PlayerCorePaidItemMap() {}
        /// <summary>
        /// Keyed by int; nothing enforces that a key equals the ItemId of the PlayerCorePaidItem
        /// stored under it.
        /// </summary>
        public static PlayerCorePaidItemMap NewInstance([NotNull] Dictionary<int, PlayerCorePaidItem> map) {
            return new PlayerCorePaidItemMap
            {
                Map = map
            };
        }
    }

    public class PlayerCorePaidItem
    {
        public int ItemId;

        /// <summary>
        /// Set only by the factory or by writing this public field directly.
        /// </summary>
        public bool Consumed;
        
        [NotNull]
        public string ItemEntityId;

        PlayerCorePaidItem() {}
        public static PlayerCorePaidItem NewInstance(
            int itemId,
            bool consumed,
            [NotNull] string itemEntityId
        ) {
            return new PlayerCorePaidItem
            {
                ItemId = itemId,
                Consumed = consumed,
                ItemEntityId = itemEntityId
            };
        }

    }
}

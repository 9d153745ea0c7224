/*
 * Holds the fixed set of photo quests tagged with the Anywhere map type, built once by the private
 * constructor and exposed through the two IPhotoQuest methods. Every entry has exactly one
 * condition that names a pose and sets no MapPosition, and every entry rewards ten points. Entries
 * differ in pose and in QuestProbability: 1.0, 0.5 and 0.1 for the first three, and 0.0 for the
 * remaining eight. GetListMapType reports the constant map type and GetQuestList returns the
 * shared list, so both describe the same eleven quests.
 */
#nullable enable

using System.Collections.Generic;


namespace Telrinia
{
    /// <summary>
    /// ANYWEREのクエストリスト
    /// </summary>
    public sealed class PhotoQuestList_Anywhere : IPhotoQuest
    {
        /// <summary>
        /// The only object of this class, because the constructor is private. Its quest list is
        /// built a single time, when this static field is initialized, and every caller that reads
        /// Instance sees that same list.
        /// </summary>
        public static readonly PhotoQuestList_Anywhere Instance = new ();
        /// <summary>
        /// This is the value GetListMapType returns. Each quest below writes
        /// PhotoQuestMapType.Anywhere out again instead of reading this constant, so a change of
        /// map type has to be made here and in every entry to keep them in agreement.
        /// </summary>
        const PhotoQuestMapType ListMapType = PhotoQuestMapType.Anywhere;
        /// <summary>
        /// readonly only stops the field from being pointed at another list after construction. The
        /// list object itself stays mutable, and GetQuestList hands this exact object to callers.
        /// </summary>
        readonly List<PhotoQuest> QuestList;

        /// <summary>
        /// Private, so Instance is the only way to reach a constructed list.
        /// </summary>
        PhotoQuestList_Anywhere()
        {
            // Entries are added in ascending QuestId order, and List keeps insertion order, so
            // GetQuestList returns them in this order. None of the conditions here sets
            // MapPosition, so a pose alone describes each quest.
            QuestList = new List<PhotoQuest> {
                new ()
                {
                    // Each ID is the Anywhere base from GetQuestIdOrder plus an offset. The
                    // offsets in use are 1, 2, 3 and 5 through 12, and 4 is not taken, so a new
                    // entry must pick an offset that no other entry here uses, or two quests end
                    // up with the same ID. For a base B, the Cry entry gets B+6 and the Regret
                    // entry B+12.
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+1,
                    QuestTitle   = "座って休憩",
                    QuestInfo    = "座って休憩中の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 1.0f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Sit,}
                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+2,
                    QuestTitle   = "特訓",
                    QuestInfo    = "特訓中の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.5f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining},

                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+3,
                    QuestTitle   = "いいね！",
                    QuestInfo    = "いいね！の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.1f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Nice},
                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+5,
                    QuestTitle   = "笑う",
                    QuestInfo    = "笑っている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.0f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Laugh},
                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+6,
                    QuestTitle   = "涙",
                    QuestInfo    = "泣いている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.0f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Cry},
                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+7,
                    QuestTitle   = "びっくり",
                    QuestInfo    = "びっくりしている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.0f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Surprise},
                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+8,
                    QuestTitle   = "騎士",
                    QuestInfo    = "騎士っぽいかっこいい写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.0f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Free2},
                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+9,
                    QuestTitle   = "怒",
                    QuestInfo    = "怒っている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.0f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Angry},
                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+10,
                    QuestTitle   = "かまって",
                    QuestInfo    = "かまって欲しそうにしている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.0f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Fawn},
                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+11,
                    QuestTitle   = "お疲れ",
                    QuestInfo    = "疲れてしまっている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.0f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Dizzy},
                    },
                },

                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Anywhere)+12,
                    QuestTitle   = "ごめんなさい",
                    QuestInfo    = "反省している写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Anywhere,
                    QuestProbability = 0.0f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Regret},
                    },
                },

            };
        }


        /// <summary>
        /// クエストリストを取得する
        /// </summary>
        /// <returns></returns>
        public List<PhotoQuest> GetQuestList()
        {
            // Returns the stored list itself, not a copy. An Add, a Remove or an edit to an entry
            // by any caller therefore changes what every later caller of Instance sees.
            return QuestList;
        }

        /// <summary>
        /// クエストリストの対象マップタイプを取得する
        /// </summary>
        /// <returns></returns>
        public PhotoQuestMapType GetListMapType()
        {
            // Returns Anywhere from the constant, whatever the list holds.
            return ListMapType;
        }
    }
}

/*
 * Provides the Park map's photo quests through one shared instance: the private constructor builds
 * the list once, and the IPhotoQuest methods return that list and the map type. Every condition
 * ties a pose to a MapPosition, and every quest rewards ten points. Quests with one condition have
 * QuestProbability 0.3 or 0.2. The two-condition quests have 0.1 or 0.05, and the one
 * three-condition quest has 0.05.
 */
#nullable enable

using System.Collections.Generic;


namespace Telrinia
{
    /// <summary>
    /// Parkのクエストリスト
    /// </summary>
    public sealed class PhotoQuestList_Park : IPhotoQuest
    {
        /// <summary>
        /// The only object of this class, because the constructor is private, so the Park list is
        /// built a single time and every caller reads the same one.
        /// </summary>
        public static readonly PhotoQuestList_Park Instance = new ();
        /// <summary>
        /// GetListMapType returns this value. Each entry sets PhotoQuestMapType.Park again on its
        /// own, so the constant and every QuestMapType must be changed together to stay consistent.
        /// </summary>
        const PhotoQuestMapType ListMapType = PhotoQuestMapType.Park;
        /// <summary>
        /// readonly keeps the reference fixed but not the contents. The list returned by
        /// GetQuestList is this object, so callers can change it for everyone.
        /// </summary>
        readonly List<PhotoQuest> QuestList;

        /// <summary>
        /// Private, so Instance is the sole construction path.
        /// </summary>
        PhotoQuestList_Park()
        {
            // Entries are added in ascending QuestId order, and each multi-condition quest lists
            // its positions in ascending order. Several positions are reused: 3 for Sit in the
            // fourth quest and for SpecialTraining in the sixth, 11 in the fifth and seventh, and
            // 5 and 6 in both the eighth and ninth quests, each time with a different pose or a
            // different set of partners.
            QuestList = new List<PhotoQuest> {
                new ()
                {
                    // Each ID is the Park base from GetQuestIdOrder plus an offset. The offsets
                    // run 1 through 9 with no gaps, so the next free one is +10. For a base B, the
                    // three-condition jungle gym quest gets B+9.
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Park)+1,
                    QuestTitle   = "すべる！",
                    QuestInfo    = "すべり台で特訓している写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Park,
                    QuestProbability = 0.3f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=2},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Park)+2,
                    QuestTitle   = "噴水にびっくり",
                    QuestInfo    = "噴水でびっくりしている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Park,
                    QuestProbability = 0.3f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Surprise, MapPosition=1},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Park)+3,
                    QuestTitle   = "きのこのお立ち台",
                    QuestInfo    = "きのこの上でいいね！している写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Park,
                    QuestProbability = 0.3f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Nice, MapPosition=12},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Park)+4,
                    QuestTitle   = "ブランコでゆらゆら",
                    QuestInfo    = "ブランコで座っている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Park,
                    QuestProbability = 0.2f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Sit, MapPosition=3},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Park)+5,
                    QuestTitle   = "砂場で特訓！",
                    QuestInfo    = "砂場で特訓中の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Park,
                    QuestProbability = 0.2f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=11},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Park)+6,
                    QuestTitle   = "ブランコで二匹で特訓",
                    QuestInfo    = "ブランコで特訓している二匹の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Park,
                    QuestProbability = 0.1f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=3},
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=4},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Park)+7,
                    QuestTitle   = "砂場で二匹で特訓！",
                    QuestInfo    = "砂場で二匹で特訓中の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Park,
                    QuestProbability = 0.1f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=10},
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=11},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Park)+8,
                    QuestTitle   = "ジャングルジムでいいね！",
                    QuestInfo    = "ジャングルジムでいいねしている二匹の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Park,
                    QuestProbability = 0.05f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Nice, MapPosition=5},
                        new (){PoseName = PhotoQuestPoseName.Nice, MapPosition=6},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Park)+9,
                    QuestTitle   = "みんなでジャングルジム！",
                    QuestInfo    = "ジャングルジムで３匹が特訓している写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Park,
                    QuestProbability = 0.05f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=5},
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=6},
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=9},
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
            // Returns the stored list itself, so edits made by one caller are visible to all later
            // callers of Instance.
            return QuestList;
        }

        /// <summary>
        /// クエストリストの対象マップタイプを取得する
        /// </summary>
        /// <returns></returns>
        public PhotoQuestMapType GetListMapType()
        {
            // Returns Park from the constant, whatever the list holds.
            return ListMapType;
        }
    }
}

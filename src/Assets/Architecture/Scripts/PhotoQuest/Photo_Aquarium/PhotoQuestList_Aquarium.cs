/*
 * Defines the Aquarium map's photo quests as one shared instance: the private constructor builds
 * the list once, and the two IPhotoQuest methods return that list and the map type. Each condition
 * pairs a pose with a MapPosition, and a quest may hold one, two or three conditions, one for each
 * pose and position it asks for. The first five quests have a single condition and
 * QuestProbability 0.1, and the last four have several conditions and 0.05. Every quest rewards
 * ten points.
 */
#nullable enable

using System.Collections.Generic;


namespace Telrinia
{
    /// <summary>
    /// Aquariumのクエストリスト
    /// </summary>
    public sealed class PhotoQuestList_Aquarium : IPhotoQuest
    {
        /// <summary>
        /// The only object of this class, because the constructor is private, so the list below is
        /// built a single time and shared by all callers.
        /// </summary>
        public static readonly PhotoQuestList_Aquarium Instance = new ();
        /// <summary>
        /// GetListMapType returns this value. The entries repeat PhotoQuestMapType.Aquarium on
        /// their own, so renaming the map means editing both this constant and each QuestMapType.
        /// </summary>
        const PhotoQuestMapType ListMapType = PhotoQuestMapType.Aquarium;
        /// <summary>
        /// readonly fixes only which list the field refers to. GetQuestList hands out this same
        /// mutable object, so any change a caller makes to it persists.
        /// </summary>
        readonly List<PhotoQuest> QuestList;

        /// <summary>
        /// Private, so Instance is the only constructed object.
        /// </summary>
        PhotoQuestList_Aquarium()
        {
            // In quests with several conditions the entries run in ascending MapPosition. For
            // example, the last quest lists Laugh at 5, Surprise at 6 and Surprise at 9.
            // MapPosition 5 appears in three quests: with Cry in the fifth quest and with Laugh in
            // the seventh and ninth.
            QuestList = new List<PhotoQuest> {
                new ()
                {
                    // Each ID is the Aquarium base from GetQuestIdOrder plus an offset. The
                    // offsets run 1 through 9 with no gaps, so a new entry would take +10. For a
                    // base B, the three-condition quest gets B+9.
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium)+1,
                    QuestTitle   = "浮き輪で休憩",
                    QuestInfo    = "浮き輪で座って休憩している写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Aquarium,
                    QuestProbability = 0.1f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Sit,MapPosition=9},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium)+2,
                    QuestTitle   = "くらげ水槽の上でプンプン",
                    QuestInfo    = "くらげ水槽の上で怒っている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Aquarium,
                    QuestProbability = 0.1f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Angry,MapPosition=12},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium)+3,
                    QuestTitle   = "クマノミ水槽の上でかっこつけ",
                    QuestInfo    = "クマノミ水槽の上でかっこつけてる写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Aquarium,
                    QuestProbability = 0.1f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Free2, MapPosition=8},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium)+4,
                    QuestTitle   = "チンアナゴ水槽の前で",
                    QuestInfo    = "チンアナゴ水槽の前で疲れている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Aquarium,
                    QuestProbability = 0.1f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Dizzy, MapPosition=3},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium)+5,
                    QuestTitle   = "いるかでジャンプ！",
                    QuestInfo    = "いるかでジャンプして泣いている写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Aquarium,
                    QuestProbability = 0.1f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Cry, MapPosition=5},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium)+6,
                    QuestTitle   = "かにのいる水槽で特訓",
                    QuestInfo    = "かにのいる水槽で特訓している二匹の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Aquarium,
                    QuestProbability = 0.05f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=13},
                        new (){PoseName = PhotoQuestPoseName.SpecialTraining, MapPosition=14},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium)+7,
                    QuestTitle   = "いるかに乗って大笑い",
                    QuestInfo    = "いるかに乗って笑っている二匹の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Aquarium,
                    QuestProbability = 0.05f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Laugh, MapPosition=5},
                        new (){PoseName = PhotoQuestPoseName.Laugh, MapPosition=6},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium)+8,
                    QuestTitle   = "ぺんぎんのいる水槽",
                    QuestInfo    = "ぺんぎんのいる水槽で休憩とびっくりしている二匹の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Aquarium,
                    QuestProbability = 0.05f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Sit, MapPosition=1},
                        new (){PoseName = PhotoQuestPoseName.Surprise, MapPosition=2},
                    },
                },
                new ()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Aquarium)+9,
                    QuestTitle   = "いるかジャンプにびっくり！",
                    QuestInfo    = "いるかでジャンプして笑っている１匹とそれを見てうきわといるかでびっくりしている二匹、合計３匹の写真を撮ろう！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Aquarium,
                    QuestProbability = 0.05f,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Laugh, MapPosition=5},
                        new (){PoseName = PhotoQuestPoseName.Surprise, MapPosition=6},
                        new (){PoseName = PhotoQuestPoseName.Surprise, MapPosition=9},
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
            // Returns the shared list object, not a copy, so any caller that alters it changes the
            // quests that every later caller of Instance receives.
            return QuestList;
        }

        /// <summary>
        /// クエストリストの対象マップタイプを取得する
        /// </summary>
        /// <returns></returns>
        public PhotoQuestMapType GetListMapType()
        {
            // Returns Aquarium from the constant, whatever the list holds.
            return ListMapType;
        }
    }
}

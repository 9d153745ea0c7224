/*
 * Builds, once, the fixed set of nine photo quests for the Ramen map and exposes them through the
 * IPhotoQuest accessors. The static Instance field runs the private constructor, which fills the
 * quest list. Each quest pairs a title and instruction text with a 10-point reward, a probability
 * value and one to three pose-and-position conditions. Callers reach the data only through
 * Instance, then read the list and the map type it belongs to.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// Because the class is sealed and its constructor is private, Instance is the only object of
    /// this type.
    /// </summary>
    public sealed class PhotoQuestList_Ramen : IPhotoQuest
    {
        /// <summary>
        /// Returned by GetListMapType. Every quest below also names Ramen in QuestMapType and in
        /// its id base, so all three must be changed together.
        /// </summary>
        private const PhotoQuestMapType ListMapType = PhotoQuestMapType.Ramen;

        /// <summary>
        /// Assigned once in the constructor. Readonly stops the reference from being replaced, but
        /// the list's contents can still be changed.
        /// </summary>
        private readonly List<PhotoQuest> QuestList;

        /// <summary>
        /// Set during type initialization, so all nine quests exist before any code reads Instance.
        /// </summary>
        public static readonly PhotoQuestList_Ramen Instance = new PhotoQuestList_Ramen();

        private PhotoQuestList_Ramen()
        {
            // Single-condition quests come first at 0.1, then two- and three-condition quests at
            // 0.05. The probabilities total 4 × 0.1 + 5 × 0.05 = 0.65.
            QuestList = new List<PhotoQuest>()
            {
                new PhotoQuest()
                {
                    // Each id is the base that GetQuestIdOrder returns for Ramen plus a suffix
                    // from 1 to 9 in list order. With a base of 300, the ids would run from 301 to
                    // 309. A new quest needs the next unused suffix, because reusing one gives two
                    // quests the same id.
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Ramen) + 1,
                    QuestTitle = "券売機の前で特訓！？",
                    QuestInfo = "券売機の前で特訓してる写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Ramen,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //券売機の前で特訓
                        new PhotoQuestCondition
                        {
                            // A condition pairs one pose with one numbered map position. This
                            // single pair is the whole requirement for this quest.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 3,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Ramen) + 2,
                    QuestTitle = "大盛りラーメン！",
                    QuestInfo = "大盛りラーメンの前で座っている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Ramen,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //大盛りラーメン座り
                        new PhotoQuestCondition
                        {
                            // Position 7 also appears in quest 7 with Nice and in quest 9 with
                            // Surprise, so one spot is tied to different poses in different
                            // quests.
                            PoseName = PhotoQuestPoseName.Sit,
                            MapPosition = 7,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Ramen) + 3,
                    QuestTitle = "屋根の上でふらふら",
                    QuestInfo = "屋根の上で疲れてしまっている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Ramen,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Neither Dizzy nor position 16 is used by any other Ramen quest.
                            PoseName = PhotoQuestPoseName.Dizzy,
                            MapPosition = 16,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Ramen) + 4,
                    QuestTitle = "ラーメンの石像！？",
                    QuestInfo = "ラーメンの石像の上でいいねしている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Ramen,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Position 13 appears only here; the other Nice conditions in this
                            // list are at 6 and 7.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 13,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Ramen) + 5,
                    QuestTitle = "券売機の前で特訓！？その２",
                    QuestInfo = "券売機の前で特訓して後ろに並んで怒っている二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Ramen,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //券売機の前で特訓
                        new PhotoQuestCondition
                        {
                            // This condition is identical to quest 1's only condition, so quest 5
                            // requires everything quest 1 does plus Angry at spot 4. Its
                            // probability is half of quest 1's.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 3,
                        },
                        //怒る
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Angry,
                            MapPosition = 4,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Ramen) + 6,
                    QuestTitle = "厨房の師弟関係？",
                    QuestInfo = "厨房で怒っている師匠と反省している弟子の2匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Ramen,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Spots 1 and 2 are reused by quest 9 with Laugh, and that quest also
                            // adds spot 7.
                            PoseName = PhotoQuestPoseName.Angry,
                            MapPosition = 1,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Regret,
                            MapPosition = 2,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Ramen) + 7,
                    QuestTitle = "おいしいラーメン！",
                    QuestInfo = "ラーメンの前でいいねしている二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Ramen,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Both conditions use the same pose at different spots. No quest in
                            // this list asks for two poses at one position.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 6,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 7,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Ramen) + 8,
                    QuestTitle = "行列！",
                    QuestInfo = "入り口の先頭から並んでいる3匹が怒っている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Ramen,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // There are three Angry conditions at consecutive positions 9, 10 and
                            // 11, one for each of the three characters named in QuestInfo.
                            PoseName = PhotoQuestPoseName.Angry,
                            MapPosition = 9,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Angry,
                            MapPosition = 10,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Angry,
                            MapPosition = 11,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Ramen) + 9,
                    QuestTitle = "大盛りにびっくり！",
                    QuestInfo = "大盛りにびっくりしている1匹と厨房で笑っている二匹の合計3匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Ramen,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // The two Laugh spots are listed before Surprise at 7, and the list
                            // keeps this written order.
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 1,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 2,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Surprise,
                            MapPosition = 7,
                        },
                    },
                },
            };
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so a caller that adds, removes or
        /// edits a quest changes what every later reader of Instance sees.
        /// </summary>
        public List<PhotoQuest> GetQuestList() => QuestList;

        /// <summary>
        /// Answers from the constant, so the result does not depend on the list's contents.
        /// </summary>
        public PhotoQuestMapType GetListMapType() => ListMapType;
    }
}

/*
 * Defines the nine photo quests of the Restaurant map as one eagerly built singleton that provides
 * its list and map type through IPhotoQuest. Construction happens once, when Instance is
 * initialized, and after that both accessors only return stored values. Each quest combines a
 * title, instruction text, a 10-point reward and a probability value with a list of conditions.
 * Each condition is a pose required at a numbered map position.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// Only the static Instance field can create this object, because the constructor is private
    /// and the class cannot be subclassed.
    /// </summary>
    public sealed class PhotoQuestList_Restaurant : IPhotoQuest
    {
        /// <summary>
        /// Reported by GetListMapType. It must match both QuestMapType and the GetQuestIdOrder
        /// argument in every entry below, all of which name Restaurant.
        /// </summary>
        private const PhotoQuestMapType ListMapType = PhotoQuestMapType.Restaurant;

        /// <summary>
        /// Readonly protects only the reference; the list and the quest objects in it can still be
        /// changed.
        /// </summary>
        private readonly List<PhotoQuest> QuestList;

        /// <summary>
        /// The static initializer runs the constructor once, so every use of Instance shares one
        /// list.
        /// </summary>
        public static readonly PhotoQuestList_Restaurant Instance = new PhotoQuestList_Restaurant();

        private PhotoQuestList_Restaurant()
        {
            // Four single-condition quests at 0.1 come first, then five multi-condition quests at
            // 0.05. Together they total 0.65, the same as the Ramen list.
            QuestList = new List<PhotoQuest>()
            {
                new PhotoQuest()
                {
                    // Id suffixes run from 1 to 9 in list order, added to
                    // GetQuestIdOrder(Restaurant). With a base of 200, that gives ids 201 to 209.
                    // A new entry should take suffix 10 so that no id is duplicated.
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Restaurant) + 1,
                    QuestTitle = "カートで泣いちゃった！",
                    QuestInfo = "カートにびっくりして泣いちゃった写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Restaurant,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Position 16 is shared with quest 2, which asks for Dizzy there
                            // instead of Cry. The two quests differ only in the pose at that spot.
                            PoseName = PhotoQuestPoseName.Cry,
                            MapPosition = 16,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Restaurant) + 2,
                    QuestTitle = "カートでふらふら",
                    QuestInfo = "カートでふらふらしている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Restaurant,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Uses the same spot as quest 1 with a different pose, and has the
                            // same probability and reward.
                            PoseName = PhotoQuestPoseName.Dizzy,
                            MapPosition = 16,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Restaurant) + 3,
                    QuestTitle = "パフェに大喜び！",
                    QuestInfo = "パフェの前でいいねしている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Restaurant,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //パフェの前でいいね
                        new PhotoQuestCondition
                        {
                            // This is the only condition in this list at position 11.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 11,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Restaurant) + 4,
                    QuestTitle = "レジ前で泣いちゃった",
                    QuestInfo = "サイフを忘れた！？レジ前で泣いちゃった写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Restaurant,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Cry also appears in quest 1 at position 16. Here it is tied to
                            // position 7, which no other Restaurant quest uses.
                            PoseName = PhotoQuestPoseName.Cry,
                            MapPosition = 7,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Restaurant) + 5,
                    QuestTitle = "お子様ランチに大喜び",
                    QuestInfo = "お子様ランチの前でイイネしている２匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Restaurant,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //お子様ランチでいいね
                        new PhotoQuestCondition
                        {
                            // Positions 9 and 10 appear again in quest 9 with Laugh, where a third
                            // character at 13 is also required. Here both spots need Nice.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 9,
                        },
                        //お子様ランチでいいね
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 10,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Restaurant) + 6,
                    QuestTitle = "料理もできる！？",
                    QuestInfo = "自分でつくったのかな？キッチンでいいね、コンロの上で驚いてる２匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Restaurant,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Surprise at 14 is listed before Nice at 15, the reverse of the order
                            // in the QuestInfo text. The list keeps this written order.
                            PoseName = PhotoQuestPoseName.Surprise,
                            MapPosition = 14,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 15,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Restaurant) + 7,
                    QuestTitle = "サラダバーを占拠！",
                    QuestInfo = "サラダバーの上で特訓している２匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Restaurant,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //サラダバーの上で特訓
                        new PhotoQuestCondition
                        {
                            // Both conditions need SpecialTraining, at positions 4 and 8. No other
                            // quest in this list uses either position.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 4,
                        },
                        //サラダバーの上で特訓
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 8,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Restaurant) + 8,
                    QuestTitle = "そんなところでかっこつけてる！？",
                    QuestInfo = "ソファの背もたれの上でかっこつけてる２匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Restaurant,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Free2 is used by no other quest in this file. Both positions, 1 and
                            // 2, must show it.
                            PoseName = PhotoQuestPoseName.Free2,
                            MapPosition = 1,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Free2,
                            MapPosition = 2,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Restaurant) + 9,
                    QuestTitle = "みんなで楽しくおしゃべり中！！",
                    QuestInfo = "お子様ランチの前で集まって笑っている３匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Restaurant,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // There are three Laugh conditions, one for each of the three
                            // characters that QuestInfo asks for. The reward and probability are
                            // the same as the two-condition quests despite the extra requirement.
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 9,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 10,
                        },
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 13,
                        },
                    },
                },
            };
        }

        /// <summary>
        /// Returns the field itself, so any change made by one caller is seen by every later caller
        /// and lasts for the life of the instance.
        /// </summary>
        public List<PhotoQuest> GetQuestList() => QuestList;

        /// <summary>
        /// Answers from the constant, whatever the list contains.
        /// </summary>
        public PhotoQuestMapType GetListMapType() => ListMapType;
    }
}

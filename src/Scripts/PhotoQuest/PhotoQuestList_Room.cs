/*
 * Holds the Room map's nine photo quests in a singleton that its private constructor builds once
 * and that is read through the IPhotoQuest methods. The constructor fills the list in id order.
 * Each entry carries display text, a 10-point reward, a probability value and the
 * pose-and-position pairs a photo must show. GetQuestList returns that same list on every call,
 * and GetListMapType reports the map it was built for. Unlike the Ramen and Restaurant lists,
 * single-condition quests here use 0.3 rather than 0.1.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// The private constructor and the sealed modifier leave Instance as the only object of this
    /// type.
    /// </summary>
    public sealed class PhotoQuestList_Room : IPhotoQuest
    {
        /// <summary>
        /// Returned by GetListMapType and repeated in each entry as QuestMapType and as the id-base
        /// argument. Keep all three in step when editing.
        /// </summary>
        private const PhotoQuestMapType ListMapType = PhotoQuestMapType.Room;

        /// <summary>
        /// Set once in the constructor. Readonly stops reassignment but does not stop changes to
        /// the list's contents.
        /// </summary>
        private readonly List<PhotoQuest> QuestList;

        /// <summary>
        /// Initialized with the type, so all nine quests exist before any code can read them
        /// through Instance.
        /// </summary>
        public static readonly PhotoQuestList_Room Instance = new PhotoQuestList_Room();

        private PhotoQuestList_Room()
        {
            // Six single-condition quests at 0.3, two two-condition quests at 0.1 and one
            // three-condition quest at 0.05 add up to 6 × 0.3 + 2 × 0.1 + 0.05 = 2.05. These
            // values therefore do not sum to 1.
            QuestList = new List<PhotoQuest>()
            {
                new PhotoQuest()
                {
                    // Each id is GetQuestIdOrder(Room) plus a suffix from 1 to 9. With a base of
                    // 100, the list would hold ids 101 to 109, and a new quest needs the next free
                    // suffix.
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Room) + 1,
                    QuestTitle = "ロボット掃除機で休憩",
                    QuestInfo = "ロボット掃除機の上で休憩中の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Room,
                    QuestProbability = 0.3f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //ロボット掃除機の座る
                        new PhotoQuestCondition
                        {
                            // Position 13 is also used by quest 2 with SpecialTraining, so these
                            // two quests differ only in the pose.
                            PoseName = PhotoQuestPoseName.Sit,
                            MapPosition = 13,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Room) + 2,
                    QuestTitle = "ロボット掃除機で特訓",
                    QuestInfo = "ロボット掃除機の上で特訓中の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Room,
                    QuestProbability = 0.3f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //ロボット掃除機の特訓
                        new PhotoQuestCondition
                        {
                            // Uses the same spot as quest 1 with a different pose, and has the
                            // same probability and reward.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 13,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Room) + 3,
                    QuestTitle = "パソコンはあったかい",
                    QuestInfo = "パソコンの上で座っている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Room,
                    QuestProbability = 0.3f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //パソコンの座る
                        new PhotoQuestCondition
                        {
                            // Position 3 is used again in quest 8 with Nice, so the same spot
                            // carries a different pose in that quest.
                            PoseName = PhotoQuestPoseName.Sit,
                            MapPosition = 3,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Room) + 4,
                    QuestTitle = "テーブルで特訓",
                    QuestInfo = "テーブルの上で特訓中の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Room,
                    QuestProbability = 0.3f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Position 9 appears only in this quest.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 9,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Room) + 5,
                    QuestTitle = "まくら最高！",
                    QuestInfo = "まくらの上でいいねしている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Room,
                    QuestProbability = 0.3f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition
                        {
                            // Position 1 is reused by quest 9, where it needs SpecialTraining
                            // instead of Nice.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 1,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Room) + 6,
                    QuestTitle = "座椅子で休憩",
                    QuestInfo = "座椅子で座って休憩している写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Room,
                    QuestProbability = 0.3f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //座椅子の座る
                        new PhotoQuestCondition
                        {
                            // Position 12 appears only here. This is the last of the six quests at
                            // 0.3.
                            PoseName = PhotoQuestPoseName.Sit,
                            MapPosition = 12,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Room) + 7,
                    QuestTitle = "ざぶとんで休憩と特訓",
                    QuestInfo = "ざぶとんで休憩、特訓をしている二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Room,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //ざぶとんの座る
                        new PhotoQuestCondition
                        {
                            // Two conditions with different poses at spots 8 and 10. With a second
                            // character required, the probability drops to 0.1.
                            PoseName = PhotoQuestPoseName.Sit,
                            MapPosition = 8,
                        },
                        //ざぶとんの特訓
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 10,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Room) + 8,
                    QuestTitle = "ぼくらはインテリ",
                    QuestInfo = "パソコンでいいねして、椅子で休憩している二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Room,
                    QuestProbability = 0.1f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //パソコンの前でいいね
                        new PhotoQuestCondition
                        {
                            // Nice at 3 reuses quest 3's spot with another pose, and Sit at 7 adds
                            // a second character.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 3,
                        },
                        //椅子に座ってる(床)
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.Sit,
                            MapPosition = 7,
                        },
                    },
                },
                new PhotoQuest()
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.Room) + 9,
                    QuestTitle = "ふとんで特訓大会！",
                    QuestInfo = "ベッドの上で特訓している３匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.Room,
                    QuestProbability = 0.05f,
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        //ベットでの特訓
                        new PhotoQuestCondition
                        {
                            // Three SpecialTraining conditions at positions 1, 5 and 6. This is
                            // the largest condition set in the list and the only quest given 0.05.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 1,
                        },
                        //ベッドでの特訓
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 5,
                        },
                        //ベッドでの特訓
                        new PhotoQuestCondition
                        {
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 6,
                        },
                    },
                },
            };
        }

        /// <summary>
        /// Returns the stored list, not a copy, so any change a caller makes is seen by every other
        /// reader of Instance.
        /// </summary>
        public List<PhotoQuest> GetQuestList() => QuestList;

        /// <summary>
        /// Reports the constant map type without looking at the quests.
        /// </summary>
        public PhotoQuestMapType GetListMapType() => ListMapType;
    }
}

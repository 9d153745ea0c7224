/*
 * Builds the fixed set of nine photo quests for the Spa map and serves them through the
 * IPhotoQuest interface. The private constructor fills a local list once and stores it in a
 * readonly field. The static Instance field is the only place that constructor is called, so every
 * caller shares that one list. Each quest's ID is the map's base value from
 * PhotoQuestMapTypeMethods.GetQuestIdOrder plus an offset from 1 to 9. Each quest lists one
 * PhotoQuestCondition per creature the photo must show, pairing a pose with a map position.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// The class is sealed and its constructor is private, so no subclass or outside code can make
    /// a second list. Callers get the data through Instance, which is set when the type's static
    /// fields are initialised. ListMapType is a compile-time const, so that constructor call can
    /// use it even though Instance is declared last.
    /// </summary>
    public sealed class PhotoQuestList_Spa :IPhotoQuest
    {
        //スパのマップタイプ
        private const PhotoQuestMapType ListMapType = PhotoQuestMapType.Spa;
        /// <summary>
        /// Holds the list built by the constructor. readonly stops the field from being pointed at
        /// another list after construction, but the list's contents can still be changed through
        /// the reference that GetQuestList returns.
        /// </summary>
        private readonly List<PhotoQuest> QuestList;
        
        
        //コンストラクタ
        private PhotoQuestList_Spa()
        {
           // Quests are appended in offset order 1 to 9, so list index i holds offset i + 1. For
           // example, if GetQuestIdOrder(Spa) returned 100, the list would hold IDs 101 to 109 in
           // order. A new quest should take offset 10 to keep the IDs consecutive.
           var questList = new List<PhotoQuest>();

           
            //クエスト内容
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 1,
                    QuestTitle = "つるん！",
                    QuestInfo = "石鹸ですべって泣いている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.2f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Offset 1 needs one creature in the Cry pose at position 11. Its
                            // QuestProbability of 0.2 is double that of the other single-creature
                            // quests here. Across all nine quests the values add up to 0.2 + 5 ×
                            // 0.1 + 3 × 0.05 = 0.85.
                            PoseName = PhotoQuestPoseName.Cry,
                            MapPosition = 11
                            
                        }

                    }
                    
                });
                
                // Offset 2 has the same shape as offset 1: one condition, Reward Point(10) like
                // every quest in this list, and a weight of 0.1.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 2,
                    QuestTitle = "椅子の上でいいね",
                    QuestInfo = "椅子の上でいいねしている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // One creature in the Nice pose at position 10.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 10
                            
                        }

                    }
                    
                });
                
                // Offset 3 is a single-creature quest with a weight of 0.1.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 3,
                    QuestTitle = "樽風呂でゆっくり",
                    QuestInfo = "樽風呂で座って休憩している写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // One creature in the Sit pose at position 8.
                            PoseName = PhotoQuestPoseName.Sit,
                            MapPosition = 8
                            
                        }

                    }
                    
                });
                
                // Offset 4 is a single-creature quest with a weight of 0.1.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 4,
                    QuestTitle = "ひのき風呂が楽しい",
                    QuestInfo = "ひのき風呂でわらっている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Position 13 comes back in offset 7 with SpecialTraining, so the same
                            // spot serves more than one quest and the pose tells them apart.
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 13
                            
                        }

                    }
                    
                });
                
                // Offset 5 is a single-creature quest with a weight of 0.1.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 5,
                    QuestTitle = "岩風呂で特訓",
                    QuestInfo = "岩風呂で特訓している写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // One creature in SpecialTraining at position 6. Offsets 8 and 9 also
                            // use position 6, with Nice and Dizzy.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 6
                            
                        }

                    }
                    
                });
                
                // Offset 6 repeats offset 5's pose but moves it to position 1, so quests can share
                // a pose and differ only by position.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 6,
                    QuestTitle = "灯篭の上で特訓",
                    QuestInfo = "灯篭の上で特訓している写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // SpecialTraining at position 1. No other quest in this list uses
                            // position 1.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 1
                            
                        }

                    }
                    
                });
                
                // Offset 7 is the first quest here with two conditions, one per creature the info
                // text asks for. Its weight drops to 0.05, as it does for offsets 8 and 9.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 7,
                    QuestTitle = "ひのき風呂で特訓",
                    QuestInfo = "ひのき風呂で特訓している二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Two SpecialTraining conditions, at positions 13 and 14.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 13
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 14
                            
                        }

                    }
                    
                });
                
                // Offset 8 has two conditions with a weight of 0.05.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 8,
                    QuestTitle = "岩風呂でいいね",
                    QuestInfo = "岩風呂でいいねしている二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Both creatures are in the Nice pose, at positions 5 and 6.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 5
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 6
                            
                        }

                    }
                    
                });
                
                // Offset 9 is the only quest here with three conditions, matching the three
                // creatures named in its info text.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 9,
                    QuestTitle = "岩風呂でのぼせてる！？",
                    QuestInfo = "岩風呂で３匹がのぼせて疲れている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Dizzy at positions 4, 5 and 6, which covers the positions used by
                            // offset 8 and offset 5.
                            PoseName = PhotoQuestPoseName.Dizzy,
                            MapPosition = 4
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Dizzy,
                            MapPosition = 5
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Dizzy,
                            MapPosition = 6
                            
                        }

                    }
                    
                });
                
         //クエストのリスト
            QuestList = questList;
        }
        /// <summary>
        /// Returns the shared list itself, not a copy. Anything a caller adds, removes or edits is
        /// seen by every other user of Instance.
        /// </summary>
        public List<PhotoQuest> GetQuestList()
        {
            return QuestList;
        }
        /// <summary>
        /// Tells callers which map this list belongs to.
        /// </summary>
        public PhotoQuestMapType GetListMapType()
        {
            // Returns the same const Spa value that seeded every QuestId and QuestMapType above,
            // so the list and its entries agree.
            return ListMapType;
        }
        //デフォルトインスタンス
        public static readonly PhotoQuestList_Spa Instance = new PhotoQuestList_Spa();
    }
}

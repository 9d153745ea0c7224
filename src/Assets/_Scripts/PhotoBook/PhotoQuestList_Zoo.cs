/*
 * Builds the fixed set of nine photo quests for the Zoo map and serves them through IPhotoQuest. A
 * private constructor fills a local list once, and the static Instance field holds the single
 * object, so every caller sees the same list. IDs are GetQuestIdOrder(Zoo) plus offsets 1 to 9.
 * Each quest has one pose-and-position condition per creature. Weights fall with the number of
 * creatures: 0.1 for one, 0.05 for two and 0.025 for three.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// Sealed, with a private constructor that only the Instance initializer calls. ListMapType is
    /// a const, so that call can read it even though Instance is declared last.
    /// </summary>
    public sealed class PhotoQuestList_Zoo :IPhotoQuest
    {
        //動物園のマップタイプ
        private const PhotoQuestMapType ListMapType = PhotoQuestMapType.Zoo;
        /// <summary>
        /// Assigned once at the end of the constructor. readonly fixes the field, but the list can
        /// still be changed through GetQuestList.
        /// </summary>
        private readonly List<PhotoQuest> QuestList;
        
        
        //コンストラクタ
        private PhotoQuestList_Zoo()
        {
           // Entries are added in offset order, so index i holds offset i + 1. For example, a base
           // of 300 would give IDs 301 to 309. Every quest here pays Point(10).
           var questList = new List<PhotoQuest>();

           
            //クエスト内容
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 1,
                    QuestTitle = "ライオンのこと泣かしてない…？",
                    QuestInfo = "ライオンの隣で泣いている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Offset 1 needs one creature in the Cry pose at position 1. Across
                            // the list the weights add up to 4 × 0.1 + 3 × 0.05 + 2 × 0.025 = 0.6.
                            PoseName = PhotoQuestPoseName.Cry,
                            MapPosition  =  1
                            
                        }

                    }
                    
                });
                
                // Offset 2 is a single-creature quest at the same position as offset 1.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 2,
                    QuestTitle = "ライオンにびっくり！",
                    QuestInfo = "ライオンの隣でびっくりしている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Surprise at position 1. Offsets 1, 2 and 3 all use position 1 and
                            // differ only by pose or by an extra creature.
                            PoseName = PhotoQuestPoseName.Surprise,
                            MapPosition  =  1
                            
                        }

                    }
                    
                });
                
                // Offset 3 is a two-creature quest with a weight of 0.05.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 3,
                    QuestTitle = "ライオンにびっくりその２",
                    QuestInfo = "ライオンの隣でびっくり、それを見て笑っている二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // The first condition, Surprise at position 1, is identical to offset
                            // 2's only condition. The second adds Laugh at position 7. The
                            // trailing commas inside these initializers are legal C#.
                            PoseName = PhotoQuestPoseName.Surprise,
                            MapPosition  =  1,
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition  =  7,
                            
                        }
                        
                        

                    }
                    
                });
                
                // Offset 4 is a single-creature quest with a weight of 0.1.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 4,
                    QuestTitle = "白うさぎと一緒に",
                    QuestInfo = "白うさぎの前でいいねしている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Nice at position 13.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition  =  13
                            
                        }

                    }
                    
                });
                
                // Offset 5 is a single-creature quest with a weight of 0.1.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 5,
                    QuestTitle = "モルモットと一緒に",
                    QuestInfo = "モルモットの前でかっこいいポーズをしてる写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Uses the Free2 pose at position 11. No other quest in these lists
                            // uses that pose.
                            PoseName = PhotoQuestPoseName.Free2,
                            MapPosition  =  11
                            
                        }

                    }
                    
                });
                
                // Offset 6 is a two-creature quest with a weight of 0.05.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 6,
                    QuestTitle = "ゾウに乗っかって特訓！",
                    QuestInfo = "ゾウの上で特訓している二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // SpecialTraining at positions 9 and 10. Offset 7 uses the same two
                            // positions with Nice.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 9
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 10
                            
                        }

                    }
                    
                });
                
                // Offset 7 has the same positions and weight as offset 6 but a different pose.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 7,
                    QuestTitle = "ゾウに乗っかっていいね！",
                    QuestInfo = "ゾウの上でいいねしている二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Nice at positions 9 and 10.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 9
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 10
                            
                        }

                    }
                    
                });
                
                // Offset 8 is a three-creature quest. Here the weight is 0.025, half of the
                // two-creature value.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 8,
                    QuestTitle = "みんなでピクニック！",
                    QuestInfo = "レジャーシートの上でいいねしている3匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.025f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Nice at positions 2, 3 and 4.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 2
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 3
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 4
                            
                        }
                    }
                    
                });
                
                
                // Offset 9 has the same positions and weight as offset 8 but the Laugh pose.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 9,
                    QuestTitle = "みんなでピクニックその2！",
                    QuestInfo = "レジャーシートの上で笑っている3匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.025f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Laugh at positions 2, 3 and 4.
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 2
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 3
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 4
                            
                        }
                    }
                    
                });
                
         //クエストのリスト
            QuestList = questList;
        }
        /// <summary>
        /// Returns the shared list itself, so any caller's change is visible to everyone using
        /// Instance.
        /// </summary>
        public List<PhotoQuest> GetQuestList()
        {
            // The same object on every call.
            return QuestList;
        }
        /// <summary>
        /// Tells callers which map this list belongs to.
        /// </summary>
        public PhotoQuestMapType GetListMapType()
        {
            // Returns the const Zoo value that also seeded every entry's QuestMapType and ID base.
            return ListMapType;
        }
        //デフォルトインスタンス
        public static readonly PhotoQuestList_Zoo Instance = new PhotoQuestList_Zoo();
    }
}

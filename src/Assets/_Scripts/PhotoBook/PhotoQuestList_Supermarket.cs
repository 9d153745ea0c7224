/*
 * Builds the fixed set of nine photo quests for the Supermarket map and serves them through
 * IPhotoQuest. A private constructor fills a local list, and the static Instance field holds the
 * single object it is called for. Quest IDs are GetQuestIdOrder(Supermarket) plus offsets 1 to 9.
 * Each quest carries one pose-and-position condition per creature the photo must show: four quests
 * need one creature, four need two and one needs three.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// Sealed, with a private constructor that only the Instance initializer calls, so the whole
    /// program shares one list. ListMapType is a const, so that call can use it wherever Instance
    /// is declared.
    /// </summary>
    public sealed class PhotoQuestList_Supermarket :IPhotoQuest
    {
        //スーパーのマップタイプ
        private const PhotoQuestMapType ListMapType = PhotoQuestMapType.Supermarket;
        /// <summary>
        /// Set once at the end of the constructor. readonly keeps the field fixed, but the list it
        /// points to stays mutable through GetQuestList.
        /// </summary>
        private readonly List<PhotoQuest> QuestList;
        
        
        //コンストラクタ
        private PhotoQuestList_Supermarket()
        {
           // Entries go in offset order, so index i holds offset i + 1. For example, a base of 200
           // would give IDs 201 to 209. Every quest here pays PhotoQuestReward.Point(10).
           var questList = new List<PhotoQuest>();

           
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 1,
                    QuestTitle = "カートで爆走！？",
                    QuestInfo = "カートの上でいいねしている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Offset 1 needs one creature in the Nice pose at position 15. This
                            // map has no 0.2 quest: single-creature quests use 0.1 and
                            // multi-creature ones 0.05, so the nine values add up to 4 × 0.1 + 5 ×
                            // 0.05 = 0.65.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 15
                            
                        }

                    }
                    
                });
                 // Offset 2 is a single-creature quest with a weight of 0.1.
                 questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 2,
                    QuestTitle = "かごにはまっていい気分",
                    QuestInfo = "かごの上でいいねしている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // The Nice pose again, this time at position 8, so this differs from
                            // offset 1 only by position.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 8
                            
                        }

                    }
                    
                });
                
                 // Offset 3 is a single-creature quest with a weight of 0.1.
                 questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 3,
                    QuestTitle = "レジでお買い上げ中？",
                    QuestInfo = "レジの上で座っている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Sit at position 12. Offset 6 also uses position 12, with the Angry
                            // pose.
                            PoseName = PhotoQuestPoseName.Sit,
                            MapPosition = 12
                            
                        }

                    }
                    
                });
                
                // Offset 4 is the last single-creature quest, with a weight of 0.1.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 4,
                    QuestTitle = "魚売り場で大笑い",
                    QuestInfo = "魚売り場で笑っている写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.1f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Laugh at position 1.
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 1
                            
                        }

                    }
                    
                });
                
                // Offset 5 is the first two-creature quest, and the weight drops to 0.05 from here
                // on.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 5,
                    QuestTitle = "どのパンがすきなのかな？",
                    QuestInfo = "パン売り場の上でいいねしている二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Nice at positions 4 and 5. Offset 9 reuses both positions with
                            // SpecialTraining.
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 4
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Nice,
                            MapPosition = 5
                            
                        }

                    }
                    
                });
                
                // Offset 6 is the only quest in this list whose conditions ask for different
                // poses, one per creature.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 6,
                    QuestTitle = "レジでなにかがおきた！？",
                    QuestInfo = "レジの上で怒っていてそれにびっくりしている二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Angry at position 12 and Surprise at position 14. Each condition
                            // carries its own pose, so a quest can mix poses across creatures.
                            PoseName = PhotoQuestPoseName.Angry,
                            MapPosition = 12
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Surprise,
                            MapPosition = 14
                            
                        }

                    }
                    
                });
                
                // Offset 7 is a two-creature quest with a weight of 0.05.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 7,
                    QuestTitle = "野菜売り場で特訓中",
                    QuestInfo = "野菜売り場で特訓している二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Both creatures in SpecialTraining, at positions 9 and 10.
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
                
                // Offset 8 is a two-creature quest with a weight of 0.05.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 8,
                    QuestTitle = "通路で談笑中？",
                    QuestInfo = "パン売り場の上の通路で笑っている二匹の写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // Laugh at positions 2 and 3.
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 2
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.Laugh,
                            MapPosition = 3
                            
                        }

                    }
                    
                });
                
                // Offset 9 is the only three-creature quest here. It still uses 0.05, the same
                // weight as the two-creature quests.
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 9,
                    QuestTitle = "そんなところでみんなで特訓！？",
                    QuestInfo = "パン売り場の上で３匹で特訓している写真を撮ろう！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestProbability = 0.05f,
                    
                    
                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new PhotoQuestCondition 
                        {
                            // SpecialTraining at positions 4, 5 and 6, which overlaps offset 5's
                            // positions 4 and 5.
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 4
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 5
                            
                        },
                        
                        new PhotoQuestCondition 
                        {
                            PoseName = PhotoQuestPoseName.SpecialTraining,
                            MapPosition = 6
                            
                        }
                    }
                    
                });
                
                
         //クエストのリスト
            QuestList = questList;
        }
        /// <summary>
        /// Hands out the shared list itself, so changes made by one caller are seen by all.
        /// </summary>
        public List<PhotoQuest> GetQuestList()
        {
            // The same object on every call, built once in the constructor.
            return QuestList;
        }
        /// <summary>
        /// Tells callers which map this list belongs to.
        /// </summary>
        public PhotoQuestMapType GetListMapType()
        {
            // Returns the const Supermarket value, matching every entry's QuestMapType and ID
            // base.
            return ListMapType;
        }
        //デフォルトインスタンス
        public static readonly PhotoQuestList_Supermarket Instance = new PhotoQuestList_Supermarket();
    }
}

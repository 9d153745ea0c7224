/*
 * Supplies a one-quest photo list for the Universe map through IPhotoQuest. The list is built once
 * by a private constructor and shared through the static Instance field.
 */
using System.Collections.Generic;

namespace Telrinia
{
    /// <summary>
    /// Sealed, with a private constructor, so Instance is the only object of this type.
    /// </summary>
    public sealed class PhotoQuestList_Universe :IPhotoQuest
    {
        private const PhotoQuestMapType ListMapType = PhotoQuestMapType.Universe;
        private readonly List<PhotoQuest> QuestList;
        
        
        //コンストラクタ
        private PhotoQuestList_Universe()
        {
           var questList = new List<PhotoQuest>();

           
            //クエスト内容を追加していく（クエスト名　quest.QuestTitle）
                questList.Add(new PhotoQuest
                {
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(ListMapType) + 1,
                    QuestTitle = "休憩中だよ",
                    QuestInfo = "休憩中の写真を激写せよ！",
                    Reward = PhotoQuestReward.Point(10),
                    QuestMapType = ListMapType,
                    QuestConditionList = new List<PhotoQuestCondition> //一匹
                    {
                        new PhotoQuestCondition 
                        {
                            // Only PoseName is set. MapPosition and QuestProbability are not
                            // assigned, so they keep whatever values PhotoQuestCondition and
                            // PhotoQuest give them by default.
                            PoseName = PhotoQuestPoseName.Sit
                            
                        }

                    }
                    
                });
                
         //クエストのリスト
            QuestList = questList;
        }
        /// <summary>
        /// Returns the shared list, not a copy.
        /// </summary>
        public List<PhotoQuest> GetQuestList()
        {
            return QuestList;
        }
        public PhotoQuestMapType GetListMapType()
        {
            return ListMapType;
        }
        //デフォルトインスタンス
        public static readonly PhotoQuestList_Universe Instance = new PhotoQuestList_Universe();
    }
}

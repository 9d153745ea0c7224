/*
 * Holds the single quest defined for the DemonicWorld map, built once in the private constructor
 * and read through the IPhotoQuest methods. The quest needs only a Sit pose, sets no MapPosition,
 * and leaves QuestProbability at whatever PhotoQuest gives it by default.
 */
#nullable enable

using System.Collections.Generic;


namespace Telrinia
{
    /// <summary>
    /// DemonicWorldのクエストリスト
    /// </summary>
    public sealed class PhotoQuestList_DemonicWorld : IPhotoQuest
    {
        public static readonly PhotoQuestList_DemonicWorld Instance = new ();
        const PhotoQuestMapType ListMapType = PhotoQuestMapType.DemonicWorld;
        readonly List<PhotoQuest> QuestList;

        PhotoQuestList_DemonicWorld()
        {
            QuestList = new List<PhotoQuest> {
                new ()
                {
                    // The ID is the DemonicWorld base from GetQuestIdOrder plus a 1-based offset,
                    // so a second quest here would take +2 to stay distinct.
                    QuestId = PhotoQuestMapTypeMethods.GetQuestIdOrder(PhotoQuestMapType.DemonicWorld)+1,
                    QuestTitle   = "休憩中だよ",
                    QuestInfo    = "休憩中の写真を激写せよ！",
                    Reward       = PhotoQuestReward.Point(10),
                    QuestMapType = PhotoQuestMapType.DemonicWorld,

                    QuestConditionList = new List<PhotoQuestCondition>
                    {
                        new (){PoseName = PhotoQuestPoseName.Sit,}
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
            return QuestList;
        }

        /// <summary>
        /// クエストリストの対象マップタイプを取得する
        /// </summary>
        /// <returns></returns>
        public PhotoQuestMapType GetListMapType()
        {
            return ListMapType;
        }
    }
}

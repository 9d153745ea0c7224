/*
 * Holds a fixed, ordered registry of photo quest lists and flattens it into one sequence of
 * quests. The order sets priority, because the finders stop at the first quest that fits. Quests
 * in earlier entries therefore win over later ones when both fit.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telrinia
{
    public static class PhotoQuestList
    {
        public static readonly List<IPhotoQuest> QuestLists;

        public static IEnumerable<PhotoQuest> GetPhotoQuestEnumerator()
        {
            return QuestLists.SelectMany(questList => questList.GetQuestList());
        }

        static PhotoQuestList()
        {
            QuestLists = new List<IPhotoQuest>()
            {
                PhotoQuestList_Anywhere.Instance,
                PhotoQuestList_Room.Instance,
                PhotoQuestList_Park.Instance,
                PhotoQuestList_Spa.Instance,
                PhotoQuestList_Supermarket.Instance,
                PhotoQuestList_Restaurant.Instance,
                PhotoQuestList_Zoo.Instance,
                PhotoQuestList_Ramen.Instance,
                PhotoQuestList_Aquarium.Instance,
                PhotoQuestList_DemonicWorld.Instance,
                PhotoQuestList_Universe.Instance
            };
        }
    }
}

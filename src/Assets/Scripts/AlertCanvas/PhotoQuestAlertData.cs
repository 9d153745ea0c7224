/*
 * Carries the texts and quest id that fill one photo quest alert panel.
 */
namespace Telrinia
{
    public class PhotoQuestAlertData
    {
        public string TitleTextStr;
        public string DetailTextStr;
        public int QuestId;
        public string NumberTextStr;
        public string KindTextStr = "Pt";
    }
}

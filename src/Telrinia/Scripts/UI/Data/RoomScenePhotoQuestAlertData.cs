namespace Telrinia
{
    /// <summary>
    /// ShowYesNo copies these texts into the panel. QuestId picks the sprite.
    /// </summary>
    public class RoomScenePhotoQuestAlertData
    {
        public string TitleTextStr;
        public int QuestId;
        public string KindTextStr;
        public string NumberTextStr;
        public string TotalNumberTextStr;
    }
}

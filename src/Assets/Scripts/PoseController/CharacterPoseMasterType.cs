/*
 * Pose types numbered 0 to 31 with no gaps. Move, Idle and MapLimited1 to MapLimited6 come after
 * the poses that photo quests map to and have no photo quest pose. Idle is the value that
 * PhotoQuestPoseNameMethods returns for an unmapped pose.
 */
namespace Telrinia
{
    /// <summary>
    /// 騎士のポーズの種類。Win から Free6 までは PhotoQuestPoseName と同じ番号です。
    /// </summary>
    public enum CharacterPoseMasterType
    {
        Win = 0,
        Lose = 1,
        BookRead = 2,
        SoloPlay = 3,
        Fawn = 4,
        SpecialTraining = 5,
        Sit = 6,
        Eat = 7,
        Laugh = 8,
        Nice = 9,
        Angry = 10,
        Cry = 11,
        Regret = 12,
        Hunger = 13,
        Sleep = 14,
        Dizzy = 15,
        Surprise = 16,
        Fight = 17,
        Free1 = 18,
        Free2 = 19,
        Free3 = 20,
        Free4 = 21,
        Free5 = 22,
        Free6 = 23,
        Move = 24,
        Idle = 25,
        MapLimited1 = 26,
        MapLimited2 = 27,
        MapLimited3 = 28,
        MapLimited4 = 29,
        MapLimited5 = 30,
        MapLimited6 = 31,
    }
}

/*
 * Gives each character pose type one fixed data object that pairs the type with a name string, and
 * lets callers look one up by type. The static constructor creates the object for every public
 * field and then collects those same objects into the private All list, so the fields and Find
 * return identical instances. Find searches All, which means All must be built before the first
 * lookup; the static constructor guarantees this, because it runs before any static member is
 * first used.
 */
using System;
using System.Collections.Generic;

namespace Telrinia
{
    public class CharacterPoseMaster
    {
        /// <summary>
        /// These static fields are public and not readonly, so any code can reassign them; All
        /// keeps the objects created in the static constructor, so after such an assignment Find
        /// and the field would return different objects.
        /// </summary>
        public static CharacterPoseMasterData Move;

        public static CharacterPoseMasterData Win;

        public static CharacterPoseMasterData Lose;

        public static CharacterPoseMasterData Sit;

        public static CharacterPoseMasterData BookRead;

        public static CharacterPoseMasterData SoloPlay;

        public static CharacterPoseMasterData Fawn;

        public static CharacterPoseMasterData SpecialTraining;

        public static CharacterPoseMasterData Eat;

        public static CharacterPoseMasterData Laugh;

        public static CharacterPoseMasterData Nice;

        public static CharacterPoseMasterData Angry;

        public static CharacterPoseMasterData Cry;

        public static CharacterPoseMasterData Regret;

        public static CharacterPoseMasterData Hunger;

        public static CharacterPoseMasterData Sleep;

        public static CharacterPoseMasterData Dizzy;

        public static CharacterPoseMasterData Surprise;

        public static CharacterPoseMasterData Fight;

        public static CharacterPoseMasterData Free1;

        public static CharacterPoseMasterData Free2;

        public static CharacterPoseMasterData Free3;

        public static CharacterPoseMasterData Free4;

        public static CharacterPoseMasterData Free5;

        public static CharacterPoseMasterData Free6;

        public static CharacterPoseMasterData Idle;

        public static CharacterPoseMasterData MapLimited1;

        public static CharacterPoseMasterData MapLimited2;

        public static CharacterPoseMasterData MapLimited3;

        public static CharacterPoseMasterData MapLimited4;

        public static CharacterPoseMasterData MapLimited5;

        public static CharacterPoseMasterData MapLimited6;

        static CharacterPoseMaster()
        {
            // Several name strings differ from the type names, for example Move uses "Pinch" and
            // Lose uses "Dead", so code that needs the string must read PoseName rather than the
            // enum name.
            Move = new CharacterPoseMasterData(CharacterPoseMasterType.Move, "Pinch");
            Win = new CharacterPoseMasterData(CharacterPoseMasterType.Win, "Win");
            Lose = new CharacterPoseMasterData(CharacterPoseMasterType.Lose, "Dead");
            Sit = new CharacterPoseMasterData(CharacterPoseMasterType.Sit, "QK");
            BookRead = new CharacterPoseMasterData(CharacterPoseMasterType.BookRead, "Read");

            SoloPlay = new CharacterPoseMasterData(CharacterPoseMasterType.SoloPlay, "FreeTime");
            Fawn = new CharacterPoseMasterData(CharacterPoseMasterType.Fawn, "Kamatte");
            SpecialTraining = new CharacterPoseMasterData(CharacterPoseMasterType.SpecialTraining, "Tokkun");
            Eat = new CharacterPoseMasterData(CharacterPoseMasterType.Eat, "Eat");
            Laugh = new CharacterPoseMasterData(CharacterPoseMasterType.Laugh, "Laugh");
            Nice = new CharacterPoseMasterData(CharacterPoseMasterType.Nice, "Iine");
            Angry = new CharacterPoseMasterData(CharacterPoseMasterType.Angry, "Angry");
            Cry = new CharacterPoseMasterData(CharacterPoseMasterType.Cry, "Cry");
            Regret = new CharacterPoseMasterData(CharacterPoseMasterType.Regret, "Sorry");

            Hunger = new CharacterPoseMasterData(CharacterPoseMasterType.Hunger, "Hungry");
            Sleep = new CharacterPoseMasterData(CharacterPoseMasterType.Sleep, "Sleep");
            Dizzy = new CharacterPoseMasterData(CharacterPoseMasterType.Dizzy, "Tired");
            Surprise = new CharacterPoseMasterData(CharacterPoseMasterType.Surprise, "Surprise");

            Fight = new CharacterPoseMasterData(CharacterPoseMasterType.Fight, "Battle");
            Free1 = new CharacterPoseMasterData(CharacterPoseMasterType.Free1, "Free1");
            Free2 = new CharacterPoseMasterData(CharacterPoseMasterType.Free2, "Free2");
            Free3 = new CharacterPoseMasterData(CharacterPoseMasterType.Free3, "Free3");
            Free4 = new CharacterPoseMasterData(CharacterPoseMasterType.Free4, "Free4");
            Free5 = new CharacterPoseMasterData(CharacterPoseMasterType.Free5, "Free5");
            Free6 = new CharacterPoseMasterData(CharacterPoseMasterType.Free6, "Free6");
            Idle = new CharacterPoseMasterData(CharacterPoseMasterType.Idle, "Idle");
            MapLimited1 = new CharacterPoseMasterData(CharacterPoseMasterType.MapLimited1, "MapLimited1");
            MapLimited2 = new CharacterPoseMasterData(CharacterPoseMasterType.MapLimited2, "MapLimited2");
            MapLimited3 = new CharacterPoseMasterData(CharacterPoseMasterType.MapLimited3, "MapLimited3");
            MapLimited4 = new CharacterPoseMasterData(CharacterPoseMasterType.MapLimited4, "MapLimited4");
            MapLimited5 = new CharacterPoseMasterData(CharacterPoseMasterType.MapLimited5, "MapLimited5");
            MapLimited6 = new CharacterPoseMasterData(CharacterPoseMasterType.MapLimited6, "MapLimited6");

            // The list order differs from the field order (BookRead and SoloPlay come before Sit).
            // Each Type appears only once, so the order does not change what Find returns.
            All = new List<CharacterPoseMasterData>()
            {
                Move,
                Win,
                Lose,
                BookRead,
                SoloPlay,
                Sit,
                Fawn,
                SpecialTraining,
                Eat,
                Laugh,
                Nice,
                Angry,
                Cry,
                Regret,
                Hunger,
                Sleep,
                Dizzy,
                Surprise,
                Fight,
                Free1,
                Free2,
                Free3,
                Free4,
                Free5,
                Free6,
                Idle,
                MapLimited1,
                MapLimited2,
                MapLimited3,
                MapLimited4,
                MapLimited5,
                MapLimited6
            };
        }

        /// <summary>
        /// Private, so lookups go through Find; it is filled only by the static constructor.
        /// </summary>
        private static List<CharacterPoseMasterData> All;

        /// <summary>
        /// List.Find scans All from the start and returns the first entry whose Type equals the
        /// argument, or null when no entry matches, for example a pose type missing from All;
        /// callers must handle that null.
        /// </summary>
        public static CharacterPoseMasterData Find(CharacterPoseMasterType characterPoseMasterType)
        {
            return All.Find(data => data.Type == characterPoseMasterType);
        }
    }

    public class CharacterPoseMasterData
    {
        /// <summary>
        /// Both fields are readonly and set only in the constructor, so an entry cannot change
        /// after it is created.
        /// </summary>
        public readonly CharacterPoseMasterType Type;

        public readonly string PoseName;

        /// <summary>
        /// The arguments are not validated, so a null poseName is stored as given.
        /// </summary>
        public CharacterPoseMasterData(CharacterPoseMasterType type, string poseName)
        {
            Type = type;
            PoseName = poseName;
        }
    }
}

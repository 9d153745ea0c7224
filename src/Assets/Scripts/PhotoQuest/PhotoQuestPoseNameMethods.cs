/*
 * Maps each photo quest pose to a CharacterPoseMasterType and reads that pose's name from
 * CharacterPoseMaster. GetName is the only public entry, and the private switch does the
 * conversion. The switch matches by name, so the result does not depend on the numeric values of
 * PhotoQuestPoseName.
 */
namespace Telrinia
{
    public static class PhotoQuestPoseNameMethods
    {
        /// <summary>
        /// キャラクターが取るポーズの名前（CharacterPoseMasterのPoseName、Animatorの"Is"+名前）を返します。
        /// </summary>
        public static string GetName(this PhotoQuestPoseName poseName)
        {
            // Example: Sit converts to CharacterPoseMasterType.Sit, and the returned string is the
            // PoseName of the master entry found for it.
            return CharacterPoseMaster.Find(poseName.ToCharacterPoseMasterType()).PoseName;
        }

        private static CharacterPoseMasterType ToCharacterPoseMasterType(this PhotoQuestPoseName poseName)
        {
            // Covers the poses from Win to Free6. Move, Idle and the MapLimited types of
            // CharacterPoseMasterType have no photo quest pose here, so they are never produced
            // except through the fallback below.
            switch (poseName)
            {
                case PhotoQuestPoseName.Win: return CharacterPoseMasterType.Win;
                case PhotoQuestPoseName.Lose: return CharacterPoseMasterType.Lose;
                case PhotoQuestPoseName.BookRead: return CharacterPoseMasterType.BookRead;
                case PhotoQuestPoseName.SoloPlay: return CharacterPoseMasterType.SoloPlay;
                case PhotoQuestPoseName.Fawn: return CharacterPoseMasterType.Fawn;
                case PhotoQuestPoseName.SpecialTraining: return CharacterPoseMasterType.SpecialTraining;
                case PhotoQuestPoseName.Sit: return CharacterPoseMasterType.Sit;
                case PhotoQuestPoseName.Eat: return CharacterPoseMasterType.Eat;
                case PhotoQuestPoseName.Laugh: return CharacterPoseMasterType.Laugh;
                case PhotoQuestPoseName.Nice: return CharacterPoseMasterType.Nice;
                case PhotoQuestPoseName.Angry: return CharacterPoseMasterType.Angry;
                case PhotoQuestPoseName.Cry: return CharacterPoseMasterType.Cry;
                case PhotoQuestPoseName.Regret: return CharacterPoseMasterType.Regret;
                case PhotoQuestPoseName.Hunger: return CharacterPoseMasterType.Hunger;
                case PhotoQuestPoseName.Sleep: return CharacterPoseMasterType.Sleep;
                case PhotoQuestPoseName.Dizzy: return CharacterPoseMasterType.Dizzy;
                case PhotoQuestPoseName.Surprise: return CharacterPoseMasterType.Surprise;
                case PhotoQuestPoseName.Fight: return CharacterPoseMasterType.Fight;
                case PhotoQuestPoseName.Free1: return CharacterPoseMasterType.Free1;
                case PhotoQuestPoseName.Free2: return CharacterPoseMasterType.Free2;
                case PhotoQuestPoseName.Free3: return CharacterPoseMasterType.Free3;
                case PhotoQuestPoseName.Free4: return CharacterPoseMasterType.Free4;
                case PhotoQuestPoseName.Free5: return CharacterPoseMasterType.Free5;
                case PhotoQuestPoseName.Free6: return CharacterPoseMasterType.Free6;
            }
            // Reached only for a value that no case handles. After AssertUtils.Failure it returns
            // Idle, so GetName would look up the idle pose's name.
            AssertUtils.Failure("PhotoQuestPoseName ToCharacterPoseMasterType");
            return CharacterPoseMasterType.Idle;
        }
    }
}

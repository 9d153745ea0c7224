/*
 * Describes one pose entry for a character: its pose type, the level at which it unlocks, and an
 * optional list of maps it is limited to.
 */
using System.Collections.Generic;

namespace Telrinia
{
    public class CharacterTypePoseMasterData
    {
        public readonly CharacterPoseMasterType Type;
        public readonly int Level;
        public readonly bool IsLimitMap;
        public readonly List<MapMasterType> MapValues;

        public CharacterTypePoseMasterData(CharacterPoseMasterType type, int level = 100,
            List<MapMasterType> mapValues = null)
        {
            if (mapValues == null)
            {
                mapValues = new List<MapMasterType>();
            }
            this.Type = type;
            this.Level = level;
            // An empty or omitted map list means the pose can be used on every map.
            this.IsLimitMap = mapValues.Count >= 1;
            this.MapValues = mapValues;
        }

    }
}

using System;
using System.Linq;
using UnityStandIn;

namespace Telrinia.Example
{
    /// <summary>
    /// The names the scripts look sprites up by in a sprite sheet or atlas, from the master data: each sheet holds a
    /// blank sprite under each of them.
    /// </summary>
    public static class SpriteTable
    {
        public static void Define()
        {
            SpriteSheets.Define(
                // The item sheet: an item's sprite by its id.
                ItemType.GetAll().Select(item => item.Value.ToString())
                // An enemy sheet: an enemy's sprite by its sprite value.
                .Concat(EnemyMaster.All.Select(enemy => ((EnemyMasterType)enemy.Value).GetSpriteValue().ToString()))
                // A knight's pose sheet: the knight standing.
                .Concat(new[] { "normal" })
                // "UISprites/uiparts": the room menu's icons and the enemy meter's levels (1 to 4).
                .Concat(Enum.GetValues(typeof(RoomSceneMenuItemType)).Cast<RoomSceneMenuItemType>()
                    .Select(item => item.GetSpriteName()))
                .Concat(Enumerable.Range(1, 4).Select(level => "meter" + level)));
        }
    }
}

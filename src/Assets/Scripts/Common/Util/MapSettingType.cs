/*
 * Plain, settable data holders for map layout: map points with an optional moving animation and
 * sprite, enemy types with appearance odds, and placed objects with two sets of position, order
 * and sprite fields. The constructors only set the two bool flags to false, which is already the
 * C# default.
 */
namespace Telrinia {
    public class MapPosition {
        public MapPosition() {
            this.IsMovingPoint = false;
        }

        public int index { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public bool IsMovingPoint { get; set; }
        public string MovingAnimationName { get; set; }
        public string MovingSpriteName { get; set; }
    }

    public class AppearanceEnemyType {
        public AppearanceEnemyType() {
        }
        /// <summary>
        /// EnemyMasterType の値
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 出現確率
        /// </summary>
        public float Odds { get; set; }
    }

    public class MapObject {
        public MapObject() {
            this.UseYForOrder = false;
        }
        public bool UseYForOrder { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float YForOrder { get; set; }
        public string SpriteName { get; set; }
        /// <summary>
        /// The second position, order value and sprite repeat the shape of the first set; both sets
        /// can be filled independently.
        /// </summary>
        public float X2 { get; set; }
        public float Y2 { get; set; }
        public float Y2ForOrder { get; set; }
        public string SpriteName2 { get; set; }
        public float ViewRate1 { get; set; }
        public float ViewRate2 { get; set; }
    }
}

/*
 * Knight states numbered 0 to 7 with no gaps; a new state needs a new number rather than reusing
 * one.
 */
namespace Telrinia
{
    /// <summary>
    /// ゲームプレイ中の騎士の状態。セーブデータに数値で保存されるため、値を変えないこと。
    /// </summary>
    public enum CharacterEntityState
    {
        IDLE = 0,
        ATTACKING = 1,
        DEAD = 2,
        DRAG = 3,
        LEVELUP = 4,
        STAY_POWER_STONE = 5,
        STAY_POWER_STONE_OPEN = 6,
        WIN = 7,
    }
}

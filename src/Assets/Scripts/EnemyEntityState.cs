/*
 * Enemy states numbered 0 to 4; a new state takes a new number and never reuses one.
 */
namespace Telrinia
{
    /// <summary>
    /// ゲームプレイ中の敵の状態。新しい敵は IDLE から始まります。セーブデータに数値で保存されるため、値を変えないこと。
    /// </summary>
    public enum EnemyEntityState
    {
        IDLE = 0,
        ACCEPT_ATTACKING = 1,
        ESCAPE = 2,
        DEAD = 3,
        AT_CORE_STATE = 4,
    }
}

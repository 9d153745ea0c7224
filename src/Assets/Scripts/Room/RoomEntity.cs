/*
 * Holds the state of the room the character is in; NewDefaultInstance is the only way to create
 * one and always starts it in IDLE.
 */
namespace Telrinia
{
    /// <summary>
    /// 部屋の状態
    /// </summary>
    public class RoomEntity
    {
        RoomEntity() {}

        public static RoomEntity NewDefaultInstance()
        {
            RoomEntity instance = new RoomEntity();
            instance.State = RoomEntityState.IDLE;
            return instance;
        }

        /// <summary>
        /// 部屋に入っているキャラクターの状態（演出のために使われるので、BattleStateで時間経過により変化しない値を使う）
        /// </summary>
        public RoomEntityState State { get; set; }
    }
}

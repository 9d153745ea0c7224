/*
 * States of the room: idle, loading, loaded, midnight and game over.
 */
namespace Telrinia
{
public enum RoomEntityState
{
	IDLE = 0,
	LOADING = 1,
	FINISH_LOADING = 2,
	MIDNIGHT = 3,
	GAMEOVER = 4,
}
}

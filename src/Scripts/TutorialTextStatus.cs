/*
 * Selects a tutorial hint text, with None as the zero value.
 */
namespace Telrinia
{
public enum TutorialTextStatus
{
	None = 0,
	ItemUsage = 1,
	ShutterChance = 2,
	CloseApplication = 3,
	DragToEnemy = 4,
	DragToEnemies = 5,
	DragToPowerStoneUsage = 6,
}
}

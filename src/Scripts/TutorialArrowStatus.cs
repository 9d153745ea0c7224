/*
 * Pointer arrow steps, numbered from the item box push (2) to attacking the boss (14); drag steps
 * come as Begin/End pairs.
 */
namespace Telrinia
{
public enum TutorialArrowStatus
{
	None = 0,
	NotActive = 1,
	PushItemBox = 2,
	DragGohanItem = 3,
	PushCameraButton = 4,
	BeginDragCharacterToPowerStone = 5,
	EndDragCharacterToPowerStone = 6,
	PushPowerStoneButton = 7,
	BeginDragCharacterFromPowerStone = 8,
	EndDragCharacterFromPowerStone = 9,
	PushItemBox2 = 10,
	DragDrinkItem = 11,
	BeginDragCharacterToBoss = 12,
	EndDragCharacterToBoss = 13,
	AttackBoss = 14,
}
}

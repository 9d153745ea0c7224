/*
 * Tutorial stages are numbered 1 to 6, and Finish is set to 999, past all of them.
 */
namespace Telrinia
{
public enum TutorialStatus
{
	None = 0,
	NowCharacterGacha = 1,
	NowCharacterGohan = 2,
	NowCharacterFirstBattle = 3,
	NowCharacterPhotoQuest = 4,
	NowCharacterSecondBattle = 5,
	NowCharacterBossBattle = 6,
	Finish = 999,
}
}

namespace Telrinia
{
public enum TutorialStepAnalyticsEvent
{
	BeginOpening = 0,
	FinishOpening = 1,
	StartTutorial = 2,
	BeginCharacterGacha = 3,
	FinishCharacterGacha = 4,
	BeginCharacterGohan = 5,
	FinishCharacterGohan = 6,
	BeginCharacterFirstBattle = 7,
	FinishCharacterFirstBattle = 8,
	BeginCharacterPhotoQuest = 9,
	FinishCharacterPhotoQuest = 10,
	BeginCharacterSecondBattle = 11,
	FinishCharacterSecondBattle = 12,
	BeginCharacterBossBattle = 13,
	FinishCharacterBossBattle = 14,
	EndTutorial = 15,
}
}

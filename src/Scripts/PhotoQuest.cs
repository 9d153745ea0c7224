/*
 * Photo quest data: each quest carries conditions, a reward, text, a map type and a probability.
 */
using System.Collections.Generic;
namespace Telrinia
{
public struct PhotoQuest
{
	public int QuestId;
	/// <summary>
	/// PhotoQuest is a struct, but this List is a reference type, so copies of one quest share the
	/// same condition list.
	/// </summary>
	public List<PhotoQuestCondition> QuestConditionList;
	public PhotoQuestReward Reward;
	public string QuestTitle;
	public string QuestInfo;
	public PhotoQuestMapType QuestMapType;
	public float QuestProbability;
}
public enum PhotoQuestAlertYesNoClickType
{
	YES = 0,
	NO = 1,
}
public struct PhotoQuestCondition
{
	public int? MapPosition;
	public CharacterKind? CharacterKind;
	public PhotoQuestPoseName? PoseName;
}
/// <summary>
/// The numbering differs from MapMasterType (Park is 3 here and 2 there), so casting between the
/// two enums lands on the wrong map.
/// </summary>
public enum PhotoQuestMapType
{
	Anywhere = 0,
	Room = 1,
	Supermarket = 2,
	Park = 3,
	Restaurant = 4,
	Ramen = 5,
	Aquarium = 6,
	Zoo = 7,
	Spa = 8,
	DemonicWorld = 9,
	Universe = 10,
}
public enum PhotoQuestPoseName
{
	Win = 0,
	Lose = 1,
	BookRead = 2,
	SoloPlay = 3,
	Fawn = 4,
	SpecialTraining = 5,
	Sit = 6,
	Eat = 7,
	Laugh = 8,
	Nice = 9,
	Angry = 10,
	Cry = 11,
	Regret = 12,
	Hunger = 13,
	Sleep = 14,
	Dizzy = 15,
	Surprise = 16,
	Fight = 17,
	Free1 = 18,
	Free2 = 19,
	Free3 = 20,
	Free4 = 21,
	Free5 = 22,
	Free6 = 23,
}
public enum PhotoQuestRewardType
{
	Money = 0,
	Point = 1,
}
}

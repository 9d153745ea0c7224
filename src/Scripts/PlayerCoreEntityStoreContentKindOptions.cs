/*
 * Bit flags that pick which player data to store; All (255) sets all eight bits.
 */
using System;
namespace Telrinia
{
[Flags]
public enum PlayerCoreEntityStoreContentKindOptions
{
	CharacterList = 1,
	GodMoney = 2,
	GachaPoint = 4,
	ItemMap = 8,
	OpenedMapList = 16,
	PaidItemMap = 32,
	ResolvedQuestList = 64,
	PhotoQuestIdToPhotographedFileNameMap = 128,
	All = 255,
}
}

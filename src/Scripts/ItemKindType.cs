/*
 * Item categories; MONEY is the only member without a shop description constant.
 */
namespace Telrinia
{
public enum ItemKindType
{
	GOHAN = 0,
	OYATSU = 1,
	FRUIT = 2,
	DRINK = 3,
	DRUG = 4,
	MONEY = 5,
	POSE = 6,
}
}

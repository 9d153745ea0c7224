/*
 * Holds a fixed table of twelve character definitions, each built once as a static
 * CharacterMasterData. Each definition combines a CharacterMasterType, a list of pose entries, a
 * CharacterAbilityMasterType and two float values. Every pose entry pairs a
 * CharacterPoseMasterType with an integer, and only the MapLimited poses also carry a list of
 * MapMasterType values. The fields are gathered into All in declaration order, and Find does a
 * linear search of All by type. Other code gets a definition either by naming a field directly or
 * by calling Find with a type value.
 */
using System;
using System.Collections.Generic;

namespace Telrinia
{
	/// <summary>
	/// Static container with no instance state. Every member is static, and the fields are set up
	/// in the order they are written, the first time the class is touched.
	/// </summary>
	public sealed class CharacterMaster
	{
		/// <summary>
		/// Mike's entry. Like every list in this class, its pose list has 17 entries whose integers
		/// rise 2, 3, 4, 5, 7, 10, 12, 15, 17, 20, 22, 25, 27, 30, 35, 40, 45, and it opens with
		/// Sit, SpecialTraining and Nice. Three poses are map-limited: MapLimited4 at 7,
		/// MapLimited3 at 12 and MapLimited6 at 27. The float pair 170 and -10 has a negative
		/// second value. Only this entry and Persia have one, and in both the first value is -17
		/// times the second (170 / -10 = -17).
		/// </summary>
		public static readonly CharacterMasterData Mike = new CharacterMasterData(CharacterMasterType.Mike, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free5, 5),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 7, new List<MapMasterType>
			{
				MapMasterType.Park,
				MapMasterType.Zoo
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 10),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited3, 12, new List<MapMasterType>
			{
				MapMasterType.Spa,
				MapMasterType.Aquarium
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 17),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free1, 22),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited6, 27, new List<MapMasterType>
			{
				MapMasterType.Zoo,
				MapMasterType.Aquarium,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 45)
		}, CharacterAbilityMasterType.SelfRecovering, 170f, -10f);

		/// <summary>
		/// AmericanShortHair has five map-limited poses. MapLimited4 at 17 lists SuperMarket alone.
		/// MapLimited5 and MapLimited2 each list three maps that include Universe. Its floats, 10
		/// and 2.5, follow the pattern seen in every entry with a positive second value: the second
		/// is a quarter of the first (10 / 4 = 2.5). SelfSearchPowerUp and SelfPowerUp use the same
		/// 10 and 2.5 pair.
		/// </summary>
		public static readonly CharacterMasterData AmericanShortHair = new CharacterMasterData(CharacterMasterType.AmericanShortHair, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 5),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited5, 7, new List<MapMasterType>
			{
				MapMasterType.Park,
				MapMasterType.Zoo,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited3, 10, new List<MapMasterType>
			{
				MapMasterType.Spa,
				MapMasterType.Aquarium
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited2, 12, new List<MapMasterType>
			{
				MapMasterType.Spa,
				MapMasterType.Ramen,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 17, new List<MapMasterType>
			{
				MapMasterType.SuperMarket
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited6, 22, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Restaurant
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 45)
		}, CharacterAbilityMasterType.SelfMoneyUp, 10f, 2.5f);

		/// <summary>
		/// Persia's MapLimited2 pose at 7 lists five maps, the longest map list in this entry.
		/// MapLimited5 at 12 lists only Spa, and MapLimited4 at 17 lists only SuperMarket. The
		/// float pair 425 and -25 keeps the same -17 ratio as Mike (425 / -25 = -17). It is paired
		/// with AllRecovering, where Mike is paired with SelfRecovering.
		/// </summary>
		public static readonly CharacterMasterData Persia = new CharacterMasterData(CharacterMasterType.Persia, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 5),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited2, 7, new List<MapMasterType>
			{
				MapMasterType.Park,
				MapMasterType.Spa,
				MapMasterType.Zoo,
				MapMasterType.Aquarium,
				MapMasterType.DemonicWorld
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 10),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited5, 12, new List<MapMasterType>
			{
				MapMasterType.Spa
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 17, new List<MapMasterType>
			{
				MapMasterType.SuperMarket
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free6, 22),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free3, 45)
		}, CharacterAbilityMasterType.AllRecovering, 425f, -25f);

		/// <summary>
		/// ScottishFold's MapLimited5 at 5 and MapLimited4 at 22 list the same three maps in the
		/// same order: Room, Restaurant, SuperMarket. MapLimited2 at 40 lists five maps. The floats
		/// 4 and 1 are shared with RussianBlue, ToyPoodle and GoldenRetriever, all of which also
		/// use an ability whose name starts with All.
		/// </summary>
		public static readonly CharacterMasterData ScottishFold = new CharacterMasterData(CharacterMasterType.ScottishFold, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited5, 5, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Restaurant,
				MapMasterType.SuperMarket
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited6, 7, new List<MapMasterType>
			{
				MapMasterType.Park,
				MapMasterType.Zoo,
				MapMasterType.DemonicWorld
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 10),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 12),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 17),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 22, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Restaurant,
				MapMasterType.SuperMarket
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited2, 40, new List<MapMasterType>
			{
				MapMasterType.Park,
				MapMasterType.Zoo,
				MapMasterType.Spa,
				MapMasterType.Universe,
				MapMasterType.DemonicWorld
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free3, 45)
		}, CharacterAbilityMasterType.AllExpUp, 4f, 1f);

		/// <summary>
		/// RussianBlue has only two map-limited poses: MapLimited6 at 17 and MapLimited5 at 35,
		/// with three maps each. The remaining entries are plain poses, including Free4, Free1,
		/// Free3 and Free2. Its floats are 4 and 1, the same pair as ScottishFold.
		/// </summary>
		public static readonly CharacterMasterData RussianBlue = new CharacterMasterData(CharacterMasterType.RussianBlue, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 5),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 7),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 10),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 12),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited6, 17, new List<MapMasterType>
			{
				MapMasterType.SuperMarket,
				MapMasterType.Restaurant,
				MapMasterType.Ramen
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free4, 22),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free1, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free3, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited5, 35, new List<MapMasterType>
			{
				MapMasterType.Aquarium,
				MapMasterType.DemonicWorld,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 45)
		}, CharacterAbilityMasterType.AllSearchPowerUp, 4f, 1f);

		/// <summary>
		/// Abyssinian has six map-limited poses, the most of any entry here. It is also the only
		/// entry that uses MapLimited1, placed at 27. MapLimited3 at 10 lists five maps. Room
		/// appears in five of the six map lists. The floats 10 and 2.5 match AmericanShortHair and
		/// Dachshund.
		/// </summary>
		public static readonly CharacterMasterData Abyssinian = new CharacterMasterData(CharacterMasterType.Abyssinian, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 5),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited6, 7, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Park,
				MapMasterType.Zoo
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited3, 10, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Park,
				MapMasterType.Zoo,
				MapMasterType.Universe,
				MapMasterType.Restaurant
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 12),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 17),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 22, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Restaurant
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited1, 27, new List<MapMasterType>
			{
				MapMasterType.Zoo,
				MapMasterType.Aquarium,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited5, 30, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Restaurant,
				MapMasterType.Ramen
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited2, 35, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Ramen,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 45)
		}, CharacterAbilityMasterType.SelfSearchPowerUp, 10f, 2.5f);

		/// <summary>
		/// Shiba places two map-limited poses directly after the three shared opening poses:
		/// MapLimited3 at 5 and MapLimited4 at 7. A third, MapLimited5 at 17, lists only
		/// Restaurant. Its floats 6 and 1.5 follow the quarter pattern (6 / 4 = 1.5).
		/// AllBossPowerUp is the one All ability here whose first float is not 4 or 425.
		/// </summary>
		public static readonly CharacterMasterData Shiba = new CharacterMasterData(CharacterMasterType.Shiba, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited3, 5, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Zoo,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 7, new List<MapMasterType>
			{
				MapMasterType.Park,
				MapMasterType.Zoo,
				MapMasterType.Aquarium,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free1, 10),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free6, 12),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited5, 17, new List<MapMasterType>
			{
				MapMasterType.Restaurant
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 22),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 45)
		}, CharacterAbilityMasterType.AllBossPowerUp, 6f, 1.5f);

		/// <summary>
		/// ToyPoodle's MapLimited3 at 17 lists only SuperMarket. MapLimited6 at 12 and MapLimited4
		/// at 22 each list three maps, and Room appears in both. Free5, Free2 and Free1 take the
		/// 30, 40 and 45 slots. The floats are 4 and 1, paired with AllMoneyUp.
		/// </summary>
		public static readonly CharacterMasterData ToyPoodle = new CharacterMasterData(CharacterMasterType.ToyPoodle, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 5),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 7),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 10),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited6, 12, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Spa,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited3, 17, new List<MapMasterType>
			{
				MapMasterType.SuperMarket
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 22, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Ramen,
				MapMasterType.Restaurant
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free5, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free1, 45)
		}, CharacterAbilityMasterType.AllMoneyUp, 4f, 1f);

		/// <summary>
		/// SiberianHusky's two map-limited poses each list a single map: Park for MapLimited4 at 7
		/// and Spa for MapLimited3 at 12. Its floats 15 and 3.75 follow the quarter pattern (15 / 4
		/// = 3.75). Note that the ability name is spelled SelfBossPowerUP with a capital final P,
		/// matching the enum member used here.
		/// </summary>
		public static readonly CharacterMasterData SiberianHusky = new CharacterMasterData(CharacterMasterType.SiberianHusky, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 5),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 7, new List<MapMasterType>
			{
				MapMasterType.Park
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 10),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited3, 12, new List<MapMasterType>
			{
				MapMasterType.Spa
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free6, 17),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free5, 22),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free1, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 45)
		}, CharacterAbilityMasterType.SelfBossPowerUP, 15f, 3.75f);

		/// <summary>
		/// Bulldog's MapLimited2 at 10 and MapLimited5 at 12 list the same four maps: Room, Spa,
		/// Aquarium, Universe. Each map-limited pose gets its own list instance, so changing one
		/// list at runtime would not change the other. The floats 20 and 5 are the largest positive
		/// pair in the table (20 / 4 = 5).
		/// </summary>
		public static readonly CharacterMasterData Bulldog = new CharacterMasterData(CharacterMasterType.Bulldog, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited3, 5, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Restaurant,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 7),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited2, 10, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Spa,
				MapMasterType.Aquarium,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited5, 12, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Spa,
				MapMasterType.Aquarium,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 17),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free4, 22),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free6, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 45)
		}, CharacterAbilityMasterType.SelfPowerUpWhenHalfHP, 20f, 5f);

		/// <summary>
		/// GoldenRetriever's MapLimited6 at 5 lists four maps, including DemonicWorld and Universe.
		/// MapLimited5 at 12 and MapLimited4 at 30 list three maps each. Its floats are 4 and 1,
		/// paired with AllPowerUp, just as Dachshund pairs SelfPowerUp with 10 and 2.5.
		/// </summary>
		public static readonly CharacterMasterData GoldenRetriever = new CharacterMasterData(CharacterMasterType.GoldenRetriever, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited6, 5, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Park,
				MapMasterType.DemonicWorld,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 7),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 10),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited5, 12, new List<MapMasterType>
			{
				MapMasterType.Spa,
				MapMasterType.Aquarium,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 17),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 22),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 30, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Restaurant,
				MapMasterType.Ramen
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free1, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free3, 45)
		}, CharacterAbilityMasterType.AllPowerUp, 4f, 1f);

		/// <summary>
		/// Dachshund is the last definition and must stay above All, or All would pick up its value
		/// before it is assigned. Its two map-limited poses are MapLimited3 at 7, with three maps,
		/// and MapLimited4 at 22, with Room, Restaurant and Ramen. Free1, Free6, Free2 and Free5
		/// fill plain slots.
		/// </summary>
		public static readonly CharacterMasterData Dachshund = new CharacterMasterData(CharacterMasterType.Dachshund, new List<CharacterTypePoseMasterData>
		{
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Sit, 2),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SpecialTraining, 3),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Nice, 4),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free1, 5),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited3, 7, new List<MapMasterType>
			{
				MapMasterType.Park,
				MapMasterType.Zoo,
				MapMasterType.Universe
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Laugh, 10),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free6, 12),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Angry, 15),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Surprise, 17),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Cry, 20),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.MapLimited4, 22, new List<MapMasterType>
			{
				MapMasterType.Room,
				MapMasterType.Restaurant,
				MapMasterType.Ramen
			}),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Dizzy, 25),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free2, 27),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Fawn, 30),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.SoloPlay, 35),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Regret, 40),
			new CharacterTypePoseMasterData(CharacterPoseMasterType.Free5, 45)
		}, CharacterAbilityMasterType.SelfPowerUp, 10f, 2.5f);

		/// <summary>
		/// Registry that Find searches, in the order written here. Static readonly fields are
		/// initialized top to bottom, so this list must come after every field it names. If it were
		/// moved above them, it would capture their not-yet-set default values instead of the built
		/// definitions. Readonly fixes only the list reference; code that adds or removes entries
		/// changes what Find can return.
		/// </summary>
		public static readonly List<CharacterMasterData> All = new List<CharacterMasterData>
		{
			Mike,
			AmericanShortHair,
			Persia,
			ScottishFold,
			RussianBlue,
			Abyssinian,
			Shiba,
			ToyPoodle,
			SiberianHusky,
			Bulldog,
			GoldenRetriever,
			Dachshund
		};

		/// <summary>
		/// Scans All from the start and returns the first entry whose Type equals the argument. If
		/// two entries shared a type, the one listed earlier would always win. If no entry matches,
		/// List.Find returns the default value of CharacterMasterData, which is null if it is a
		/// class, so callers should expect that case for a type not listed in All.
		/// </summary>
		public static CharacterMasterData Find(CharacterMasterType characterMasterType) => All.Find((CharacterMasterData data) => data.Type == characterMasterType);
	}
}

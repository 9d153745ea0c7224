/*
 * Defines a fixed catalogue of maps, each built once as a static instance holding its display
 * name, spawn rates, numbered positions, weighted enemy odds, decorative objects, a boss id and an
 * optional next map. The instances are gathered in a private list, and the static lookups search
 * that list by MapMasterType. Instance helpers then pick from the map's own position list in two
 * ways: at random while skipping the 999 sentinel entry, or by nearest distance to a point,
 * optionally excluding given indices. Enemy choice is a weighted random draw over the map's odds,
 * and moving points are filtered from the same position list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Telrinia
{
    /// <summary>
    /// Works as a closed set of values. The constructor is private, so the only instances are the
    /// static fields below. Because no equality members are overridden, two MapType references are
    /// equal only when they are the same static instance.
    /// </summary>
    public sealed class MapType
    {
        /// <summary>
        /// Sentinel index given to one extra entry at (-10, -10) at the end of every populated
        /// position list, and GetRandomPosition rejects entries with it. It must stay declared
        /// above the map fields: static initializers run in textual order, and the maps read this
        /// value while they are built. If it came later, they would see 0.
        /// </summary>
        public static int POWER_STONE_MAP_POSITION_INDEX = 999;

        /// <summary>
        /// First map in the chain; its NextMapValue points to Park. Positions here start at index
        /// 0, while every later populated map starts at 1. So the GetPostionOrDefaultAt fallback
        /// returns index 0 here and index 1 elsewhere.
        /// </summary>
        public static readonly MapType Room = new MapType(
            value: MapMasterType.Room,
            name: "部屋",
            systemName: "Room",
            appearanceCountPerDay: 144,
            appearanceMax: 8,
            postions: new List<MapPosition>
            {
                new MapPosition
                {
                    // Lookups match on this index field, not on list slot. Here index equals slot
                    // for 0 to 13, but the 999 entry sits in slot 14, and in Zoo the moving point
                    // at index 5 lies among ordinary entries.
                    index = 0,
                    X = -2.29f,
                    Y = 2.95f
                },
                new MapPosition
                {
                    index = 1,
                    X = -0.95f,
                    Y = 2.37f
                },
                new MapPosition
                {
                    index = 2,
                    X = 1.73f,
                    Y = 2.63f
                },
                new MapPosition
                {
                    index = 3,
                    X = 1.93f,
                    Y = 1.43f
                },
                new MapPosition
                {
                    index = 4,
                    X = -0.6f,
                    Y = -4.02f
                },
                new MapPosition
                {
                    index = 5,
                    X = -1.09f,
                    Y = 1.64f
                },
                new MapPosition
                {
                    index = 6,
                    X = -2.06f,
                    Y = 0.9f
                },
                new MapPosition
                {
                    index = 7,
                    X = 1.82f,
                    Y = 0.04f
                },
                new MapPosition
                {
                    index = 8,
                    X = 1.24f,
                    Y = -1.93f
                },
                new MapPosition
                {
                    index = 9,
                    X = 1.05f,
                    Y = -3.04f
                },
                new MapPosition
                {
                    index = 10,
                    X = -0.26f,
                    Y = -2.68f
                },
                new MapPosition
                {
                    index = 11,
                    X = 0.94f,
                    Y = -4.29f
                },
                new MapPosition
                {
                    index = 12,
                    X = -1.72f,
                    Y = -2.94f
                },
                new MapPosition
                {
                    index = 13,
                    X = -0.088f,
                    Y = -1.122f,
                    IsMovingPoint = true,
                    MovingAnimationName = "Runnba",
                    MovingSpriteName = "runnba"
                },
                new MapPosition
                {
                    index = POWER_STONE_MAP_POSITION_INDEX,
                    X = -10,
                    Y = -10,
                },
            },
            appearanceEnemyTypes: new List<AppearanceEnemyType>
            {
                new AppearanceEnemyType
                {
                    // Odds are relative weights, and GetRandomEnemyType draws over their sum. Here
                    // 0.77 + 0.2 + 0.03 = 1.0, so a draw of 0.8 falls in [0.77, 0.97) and picks
                    // the second entry. Type holds the int from GetValue, the same form as
                    // bossType.
                    Type = EnemyMasterType.Harisen.GetValue(),
                    Odds = 0.77f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Takkyubin.GetValue(),
                    Odds = 0.2f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Rakugaki.GetValue(),
                    Odds = 0.03f,
                },
            },
            mapObjects: new List<MapObject> { },
            bossType: EnemyMasterType.Kaizyu.GetValue(),
            bossEncounterIntervalCount: 50,
            nextMapValue: MapMasterType.Park);

        /// <summary>
        /// Second map, reached from Room's NextMapValue and leading to Spa. Its moving point is
        /// index 2, near the top of the list rather than just before the sentinel.
        /// </summary>
        public static readonly MapType Park = new MapType(
            value: MapMasterType.Park,
            name: "公園",
            systemName: "Park",
            appearanceCountPerDay: 144,
            appearanceMax: 8,
            postions: new List<MapPosition>
            {
                new MapPosition
                {
                    // As the first listed entry, index 1 is what FirstPostion returns for this
                    // map. It is also the fallback for GetPostionOrDefaultAt, so asking for index
                    // 0 here gives (-1.627, 2.919).
                    index = 1,
                    X = -1.627f,
                    Y = 2.919f
                },
                new MapPosition
                {
                    index = 2,
                    X = -1.716f,
                    Y = 1.273f,
                    IsMovingPoint = true,
                    MovingAnimationName = "Suberidai",
                    MovingSpriteName = "",
                },
                new MapPosition
                {
                    index = 3,
                    X = 0.916f,
                    Y = 1.46f
                },
                new MapPosition
                {
                    index = 4,
                    X = 2.099f,
                    Y = 1.46f
                },
                new MapPosition
                {
                    index = 5,
                    X = 2.099f,
                    Y = 0.366f
                },
                new MapPosition
                {
                    index = 6,
                    X = 1.074f,
                    Y = -0.334f
                },
                new MapPosition
                {
                    index = 7,
                    X = -1.89f,
                    Y = -1.19f
                },
                new MapPosition
                {
                    index = 8,
                    X = -1.381f,
                    Y = -1.862f
                },
                new MapPosition
                {
                    index = 9,
                    X = 0.71f,
                    Y = -1.931f
                },
                new MapPosition
                {
                    index = 10,
                    X = -0.956f,
                    Y = -3.233f
                },
                new MapPosition
                {
                    index = 11,
                    X = 0.069f,
                    Y = -3.667f
                },
                new MapPosition
                {
                    index = 12,
                    X = 1.183f,
                    Y = -4.14f
                },
                new MapPosition
                {
                    index = 13,
                    X = -2.05f,
                    Y = -0.44f
                },
                new MapPosition
                {
                    index = POWER_STONE_MAP_POSITION_INDEX,
                    X = -10,
                    Y = -10,
                },
            },
            appearanceEnemyTypes: new List<AppearanceEnemyType>
            {
                new AppearanceEnemyType
                {
                    // Weights 0.385, 0.385, 0.2 and 0.03 total 1.0. A draw of 0.79 skips [0,
                    // 0.385) and [0.385, 0.77) and lands in [0.77, 0.97), picking the third entry.
                    Type = EnemyMasterType.Harisen2.GetValue(),
                    Odds = 0.385f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Dorodango.GetValue(),
                    Odds = 0.385f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Jogging.GetValue(),
                    Odds = 0.2f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Sanpo.GetValue(),
                    Odds = 0.03f,
                },
            },
            mapObjects: new List<MapObject> { },
            bossType: EnemyMasterType.KickBike.GetValue(),
            bossEncounterIntervalCount: 80,
            nextMapValue: MapMasterType.Spa);

        /// <summary>
        /// Third map, linked from Park and leading to SuperMarket. Unlike the first two it carries
        /// map objects, and its enemy weights total 1.01 rather than 1.
        /// </summary>
        public static readonly MapType Spa = new MapType(
            value: MapMasterType.Spa,
            name: "温泉",
            systemName: "Spa",
            appearanceCountPerDay: 144,
            appearanceMax: 8,
            postions: new List<MapPosition>
            {
                new MapPosition
                {
                    // Spa lists indices 1 to 14 plus the 999 entry, so GetRandomPosition draws
                    // from 15 slots. It retries whenever it lands on the one sentinel slot.
                    index = 1,
                    X = -1.99f,
                    Y = 2.69f
                },
                new MapPosition
                {
                    index = 2,
                    X = 0f,
                    Y = 2.36f
                },
                new MapPosition
                {
                    index = 3,
                    X = 2.05f,
                    Y = 2.13f
                },
                new MapPosition
                {
                    index = 4,
                    X = 0.82f,
                    Y = 1.52f
                },
                new MapPosition
                {
                    index = 5,
                    X = 1.45f,
                    Y = 0.96f
                },
                new MapPosition
                {
                    index = 6,
                    X = 0.27f,
                    Y = 0.86f
                },
                new MapPosition
                {
                    index = 7,
                    X = -0.98f,
                    Y = 1.41f
                },
                new MapPosition
                {
                    index = 8,
                    X = -1.83f,
                    Y = -0.12f
                },
                new MapPosition
                {
                    index = 9,
                    X = 0.31f,
                    Y = -0.7f
                },
                new MapPosition
                {
                    index = 10,
                    X = 1.5f,
                    Y = -0.93f
                },
                new MapPosition
                {
                    index = 11,
                    X = 0.39f,
                    Y = -2.02f,
                    IsMovingPoint = true,
                    MovingAnimationName = "Sekken",
                    MovingSpriteName = "sekken"
                },
                new MapPosition
                {
                    index = 12,
                    X = -1.84f,
                    Y = -2.18f
                },
                new MapPosition
                {
                    index = 13,
                    X = -1.08f,
                    Y = -3.74f
                },
                new MapPosition
                {
                    index = 14,
                    X = 0.28f,
                    Y = -3.9f
                },
                new MapPosition
                {
                    index = POWER_STONE_MAP_POSITION_INDEX,
                    X = -10,
                    Y = -10,
                },
            },
            appearanceEnemyTypes: new List<AppearanceEnemyType>
            {
                new AppearanceEnemyType
                {
                    // Five entries total 1.01, and the draw range is that sum rather than 1. So
                    // the last entry's real chance is 0.01 / 1.01, about 0.99 percent, and the
                    // first entry's is 0.385 / 1.01, about 38.1 percent.
                    Type = EnemyMasterType.Harisen3.GetValue(),
                    Odds = 0.385f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Jogging2.GetValue(),
                    Odds = 0.2f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.PingPong.GetValue(),
                    Odds = 0.385f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Swim.GetValue(),
                    Odds = 0.03f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Massage.GetValue(),
                    Odds = 0.01f,
                },
            },
            mapObjects: new List<MapObject>
            {
                new MapObject
                {
                    // Map objects carry a sprite name and coordinates. This class never reads
                    // their fields; it only stores the list and hands it out through MapObjects.
                    SpriteName = "tuboyu",
                    X = -1.91f,
                    Y = -0.354f,
                },
                new MapObject
                {
                    SpriteName = "iwaburowater",
                    X = 0.89f,
                    Y = 0.8f,
                },
                new MapObject
                {
                    SpriteName = "hinokiwater",
                    X = -1.138f,
                    Y = -4.253f,
                },
            },
            bossType: EnemyMasterType.SpaEgg.GetValue(),
            bossEncounterIntervalCount: 130,
            nextMapValue: MapMasterType.SuperMarket);

        /// <summary>
        /// Fourth map, linked from Spa and leading to Restaurant. Its moving point has the highest
        /// numbered index, 15, listed just before the sentinel.
        /// </summary>
        public static readonly MapType SuperMarket = new MapType(
            value: MapMasterType.SuperMarket,
            name: "スーパーマーケット",
            systemName: "SuperMarket",
            appearanceCountPerDay: 144,
            appearanceMax: 8,
            postions: new List<MapPosition>
            {
                new MapPosition
                {
                    // Across the populated maps, real positions stay roughly within x -2.3 to 2.3
                    // and y -4.7 to 3. So the sentinel at (-10, -10) is more than ten units from
                    // every real slot.
                    index = 1,
                    X = -2.02f,
                    Y = 2.117f,
                },
                new MapPosition
                {
                    index = 2,
                    X = 1.74f,
                    Y = 1.94f
                },
                new MapPosition
                {
                    index = 3,
                    X = 0f,
                    Y = 1.82f
                },
                new MapPosition
                {
                    index = 4,
                    X = -0.16f,
                    Y = 1.11f
                },
                new MapPosition
                {
                    index = 5,
                    X = 0.98f,
                    Y = 1.32f
                },
                new MapPosition
                {
                    index = 6,
                    X = 1.78f,
                    Y = 1.03f
                },
                new MapPosition
                {
                    index = 7,
                    X = -1.52f,
                    Y = 0.6f
                },
                new MapPosition
                {
                    index = 8,
                    X = -1.7f,
                    Y = -1.3f
                },
                new MapPosition
                {
                    index = 9,
                    X = -0.62f,
                    Y = -1.17f,
                },
                new MapPosition
                {
                    index = 10,
                    X = 0.59f,
                    Y = -1.65f,
                },
                new MapPosition
                {
                    index = 11,
                    X = -1.84f,
                    Y = -2.99f,
                },
                new MapPosition
                {
                    index = 12,
                    X = -0.61f,
                    Y = -4.05f,
                },
                new MapPosition
                {
                    index = 13,
                    X = 0.86f,
                    Y = -2.65f,
                },
                new MapPosition
                {
                    index = 14,
                    X = 1.06f,
                    Y = -4.17f,
                },
                new MapPosition
                {
                    index = 15,
                    X = 0.81f,
                    Y = -0.1f,
                    IsMovingPoint = true,
                    MovingAnimationName = "Cart",
                    MovingSpriteName = "cart"
                },
                new MapPosition
                {
                    index = POWER_STONE_MAP_POSITION_INDEX,
                    X = -10,
                    Y = -10,
                },
            },
            appearanceEnemyTypes: new List<AppearanceEnemyType>
            {
                new AppearanceEnemyType
                {
                    // Weights 0.4, 0.39, 0.2 and 0.01 total 1.0. A draw of 0.995 passes the first
                    // three bands, which end at 0.99, and picks the last entry.
                    Type = EnemyMasterType.Harisen4.GetValue(),
                    Odds = 0.4f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Tomato.GetValue(),
                    Odds = 0.39f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Cart.GetValue(),
                    Odds = 0.2f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Chococornet.GetValue(),
                    Odds = 0.01f,
                },
            },
            mapObjects: new List<MapObject> { },
            bossType: EnemyMasterType.Discount.GetValue(),
            bossEncounterIntervalCount: 244,
            nextMapValue: MapMasterType.Restaurant);

        /// <summary>
        /// Fifth map, linked from SuperMarket and leading to Zoo. It has 16 numbered positions plus
        /// the sentinel, with the moving point at index 16, and a single map object.
        /// </summary>
        public static readonly MapType Restaurant = new MapType(
            value: MapMasterType.Restaurant,
            name: "レストラン",
            systemName: "Restaurant",
            appearanceCountPerDay: 144,
            appearanceMax: 8,
            postions: new List<MapPosition>
            {
                new MapPosition
                {
                    // The first two entries share Y 2.65 and differ only in X. A target on that
                    // line is matched by whichever X is closer in GetNearPostion.
                    index = 1,
                    X = -1.98f,
                    Y = 2.65f
                },
                new MapPosition
                {
                    index = 2,
                    X = -0.61f,
                    Y = 2.65f
                },

                new MapPosition
                {
                    index = 3,
                    X = 1.53f,
                    Y = 2.45f
                },
                new MapPosition
                {
                    index = 4,
                    X = 2f,
                    Y = 1.3f
                },
                new MapPosition
                {
                    index = 5,
                    X = -0.96f,
                    Y = 1.3f
                },
                new MapPosition
                {
                    index = 6,
                    X = -2.03f,
                    Y = 0.52f
                },
                new MapPosition
                {
                    index = 7,
                    X = 0.45f,
                    Y = 1.93f
                },
                new MapPosition
                {
                    index = 8,
                    X = 1.86f,
                    Y = 0.52f
                },
                new MapPosition
                {
                    index = 9,
                    X = 1.03f,
                    Y = -0.51f
                },
                new MapPosition
                {
                    index = 10,
                    X = 2.21f,
                    Y = -0.51f
                },
                new MapPosition
                {
                    index = 11,
                    X = -2.17f,
                    Y = -0.51f
                },
                new MapPosition
                {
                    index = 12,
                    X = -0.47f,
                    Y = -2.13f
                },
                new MapPosition
                {
                    index = 13,
                    X = 0.82f,
                    Y = -1.43f
                },
                new MapPosition
                {
                    index = 14,
                    X = -0.438f,
                    Y = -3.39f
                },
                new MapPosition
                {
                    index = 15,
                    X = 0.23f,
                    Y = -4.41f
                },
                new MapPosition
                {
                    index = 16,
                    X = -0.12f,
                    Y = 0.7f,
                    IsMovingPoint = true,
                    MovingAnimationName = "RestaurantCart",
                    MovingSpriteName = "restaurant_cart"
                },
                new MapPosition
                {
                    index = POWER_STONE_MAP_POSITION_INDEX,
                    X = -10,
                    Y = -10,
                },
            },
            appearanceEnemyTypes: new List<AppearanceEnemyType>
            {
                new AppearanceEnemyType
                {
                    // Three equal weights of 0.32 plus 0.03 and 0.01 total 1.0. That gives each of
                    // the first three entries a 32 percent chance, and the last entry the band
                    // [0.99, 1.0).
                    Type = EnemyMasterType.Harisen5.GetValue(),
                    Odds = 0.32f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Tomato2.GetValue(),
                    Odds = 0.32f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Painage.GetValue(),
                    Odds = 0.32f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.HamburgLunch.GetValue(),
                    Odds = 0.03f,
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.DrinkBar.GetValue(),
                    Odds = 0.01f,
                },
            },
            mapObjects: new List<MapObject>
            {
                new MapObject
                {
                    // A single decorative object. Maps without objects pass an empty list instead,
                    // so MapObjects is never null for the shown maps.
                    SpriteName = "pafe",
                    X = -2.34f,
                    Y = -1.18f,
                },
            },
            bossType: EnemyMasterType.ChefTower.GetValue(),
            bossEncounterIntervalCount: 187,
            nextMapValue: MapMasterType.Zoo);

        /// <summary>
        /// Sixth map, linked from Restaurant and leading to Ramen. Its moving point is index 5, in
        /// the middle of the list. Its objects include two with a second sprite and rate values.
        /// </summary>
        public static readonly MapType Zoo = new MapType(
            value: MapMasterType.Zoo,
            name: "動物園",
            systemName: "Zoo",
            appearanceCountPerDay: 144,
            appearanceMax: 8,
            postions: new List<MapPosition>
            {
                new MapPosition
                {
                    // Index 1 here is at (0.53, 1.53). That is what FirstPostion returns, and what
                    // an unknown index falls back to in GetPostionOrDefaultAt.
                    index = 1,
                    X = 0.53f,
                    Y = 1.53f
                },
                new MapPosition
                {
                    index = 2,
                    X = -2f,
                    Y = 2.18f
                },
                new MapPosition
                {
                    index = 3,
                    X = -0.86f,
                    Y = 1.94f
                },
                new MapPosition
                {
                    index = 4,
                    X = -1.79f,
                    Y = 1.16f
                },
                new MapPosition
                {
                    index = 5,
                    X = -0.11f,
                    Y = -4f,
                    IsMovingPoint = true,
                    MovingAnimationName = "Bus",
                    MovingSpriteName = "bus"
                },
                new MapPosition
                {
                    index = 6,
                    X = 2.11f,
                    Y = 0.34f
                },
                new MapPosition
                {
                    index = 7,
                    X = 0.73f,
                    Y = 0.22f
                },
                new MapPosition
                {
                    index = 8,
                    X = -1.819f,
                    Y = -2.56f
                },
                new MapPosition
                {
                    index = 9,
                    X = -2.03f,
                    Y = -0.509f
                },
                new MapPosition
                {
                    index = 10,
                    X = -0.8f,
                    Y = 0.023f
                },
                new MapPosition
                {
                    index = 11,
                    X = 2.083f,
                    Y = -0.643f
                },
                new MapPosition
                {
                    index = 12,
                    X = 1.23f,
                    Y = -1.272f
                },
                new MapPosition
                {
                    index = 13,
                    X = 0.85f,
                    Y = -2.043f
                },
                new MapPosition
                {
                    index = POWER_STONE_MAP_POSITION_INDEX,
                    X = -10,
                    Y = -10,
                },
            },
            appearanceEnemyTypes: new List<AppearanceEnemyType>
            {
                new AppearanceEnemyType
                {
                    // Six weights total 1.0, and the running bands end at 0.3675, 0.5675, 0.5975,
                    // 0.965, 0.995 and 1.0. So the last entry owns only [0.995, 1.0), a
                    // half-percent chance.
                    Type = EnemyMasterType.Harisen6.GetValue(),
                    Odds = 0.3675f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Jogging3.GetValue(),
                    Odds = 0.2f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Sanpo2.GetValue(),
                    Odds = 0.03f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Monkey.GetValue(),
                    Odds = 0.3675f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Panda.GetValue(),
                    Odds = 0.03f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Kappa.GetValue(),
                    Odds = 0.005f
                }
            },
            mapObjects: new List<MapObject>
            {
                new MapObject
                {
                    // This object and the next also set a second sprite with its own position,
                    // plus two ViewRate values that sum to 1. This class never reads any of these
                    // fields.
                    SpriteName = "lion_sleep",
                    X = 2.26f,
                    Y = 2.35f,
                    SpriteName2 = "lion_wakeup",
                    X2 = 2.366f,
                    Y2 = 2.755f,

                    ViewRate1 = 0.9f,
                    ViewRate2 = 0.1f,
                },
                new MapObject
                {
                    UseYForOrder = true,
                    SpriteName = "zou_sleep",
                    X = -1.8f,
                    Y = -0.87f,
                    YForOrder = 0.024f,
                    SpriteName2 = "zou_wakeup",
                    X2 = -1.52f,
                    Y2 = -0.61f,
                    Y2ForOrder = 0.024f,

                    ViewRate1 = 0.1f,
                    ViewRate2 = 0.9f,

                },
                new MapObject
                {
                    SpriteName = "usagi_b",
                    X = 0.812f,
                    Y = -2.11f,

                },
                new MapObject
                {
                    SpriteName = "usagi_a",
                    X = 1.638f,
                    Y = -1.311f,
                },
                new MapObject
                {
                    SpriteName = "moru",
                    X = 1.95f,
                    Y = -0.67f,
                }
            },
            bossType: EnemyMasterType.Bremen.GetValue(),
            bossEncounterIntervalCount: 220,
            nextMapValue: MapMasterType.Ramen);

        /// <summary>
        /// Seventh map, linked from Zoo and leading to Aquarium. It has 16 numbered positions with
        /// the moving point at index 7, and no map objects.
        /// </summary>
        public static readonly MapType Ramen = new MapType(
            value: MapMasterType.Ramen,
            name: "ラーメン屋",
            systemName: "Ramen",
            appearanceCountPerDay: 144,
            appearanceMax: 8,
            postions: new List<MapPosition>()
            {
                new MapPosition()
                {
                    // Entries 1 and 2 share Y 1.756, and entries 6 to 8 share Y -0.010. Rows of
                    // seats line up on the same height, so nearest-position searches along a row
                    // compare only X.
                    index = 1,
                    X = -0.147f,
                    Y = 1.756f,
                },
                new MapPosition()
                {
                    index = 2,
                    X = 1.214f,
                    Y = 1.756f,
                },
                new MapPosition()
                {
                    index = 3,
                    X = -1.889f,
                    Y = 1.868f,
                },
                new MapPosition()
                {
                    index = 4,
                    X = -2.175f,
                    Y = 0.736f,
                },
                new MapPosition()
                {
                    index = 5,
                    X = -1.978f,
                    Y = -0.229f,
                },
                new MapPosition()
                {
                    index = 6,
                    X = -0.617f,
                    Y = -0.010f,
                },
                new MapPosition()
                {
                    index = 7,
                    X = 0.823f,
                    Y = -0.010f,
                    IsMovingPoint = true,
                    MovingAnimationName = "Rolling",
                    MovingSpriteName = "isu",
                },
                new MapPosition()
                {
                    index = 8,
                    X = 2.252f,
                    Y = -0.010f,
                },
                new MapPosition()
                {
                    index = 9,
                    X = -1.449f,
                    Y = -2.643f,
                },
                new MapPosition()
                {
                    index = 10,
                    X = -0.510f,
                    Y = -2.761f,
                },
                new MapPosition()
                {
                    index = 11,
                    X = 0.453f,
                    Y = -2.841f,
                },
                new MapPosition()
                {
                    index = 12,
                    X = 0.836f,
                    Y = -3.279f,
                },
                new MapPosition()
                {
                    index = 13,
                    X = -0.830f,
                    Y = -3.800f,
                },
                new MapPosition()
                {
                    index = 14,
                    X = 0.655f,
                    Y = -3.958f,
                },
                new MapPosition()
                {
                    index = 15,
                    X = 0.504f,
                    Y = -4.679f,
                },
                new MapPosition()
                {
                    index = 16,
                    X = -1.250f,
                    Y = -0.76f,
                },
                new MapPosition
                {
                    index = POWER_STONE_MAP_POSITION_INDEX,
                    X = -10,
                    Y = -10,
                },
            },
            appearanceEnemyTypes: new List<AppearanceEnemyType>()
            {
                new AppearanceEnemyType
                {
                    // Weights 0.3825, 0.3825, 0.2 and 0.03 total 0.995. The draw range is
                    // therefore [0, 0.995], and each entry's chance is its weight divided by
                    // 0.995, for example 0.2 / 0.995, about 20.1 percent.
                    Type = EnemyMasterType.Harisen7.GetValue(),
                    Odds = 0.3825f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Yugiri.GetValue(),
                    Odds = 0.3825f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Nicomi.GetValue(),
                    Odds = 0.2f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.RamenDiver.GetValue(),
                    Odds = 0.03f
                }
            },
            mapObjects: new List<MapObject> { },
            bossType: EnemyMasterType.RamenManagers.GetValue(),
            bossEncounterIntervalCount: 250,
            nextMapValue: MapMasterType.Aquarium
        );

        /// <summary>
        /// Eighth and last map in the chain. Its NextMapValue is null, so callers reading it get no
        /// following map.
        /// </summary>
        public static readonly MapType Aquarium = new MapType(
            value: MapMasterType.Aquarium,
            name: "水族館",
            systemName: "Aquarium",
            appearanceCountPerDay: 144,
            appearanceMax: 8,
            postions: new List<MapPosition>()
            {
                new MapPosition()
                {
                    // Indices 1 to 14 run top to bottom by Y, but not strictly. Index 4 at Y 1.045
                    // sits below index 6 at Y 1.264, so list order does not imply screen order.
                    index = 1,
                    X = -1.780f,
                    Y = 2.340f
                },
                new MapPosition()
                {
                    index = 2,
                    X = -0.464f,
                    Y = 2.374f
                },
                new MapPosition()
                {
                    index = 3,
                    X = 1.53f,
                    Y = 1.91f
                },
                new MapPosition()
                {
                    index = 4,
                    X = -1.963f,
                    Y = 1.045f,
                },
                new MapPosition()
                {
                    index = 5,
                    X = 0.691f,
                    Y = 0.529f,
                    IsMovingPoint = true,
                    MovingAnimationName = "IrukaJump",
                    MovingSpriteName = "iruka1",
                },
                new MapPosition()
                {
                    index = 6,
                    X = 2.112f,
                    Y = 1.264f
                },
                new MapPosition()
                {
                    index = 7,
                    X = -0.774f,
                    Y = 0.679f,
                },
                new MapPosition()
                {
                    index = 8,
                    X = -1.918f,
                    Y = 0.197f,
                },
                new MapPosition()
                {
                    index = 9,
                    X = 1.534f,
                    Y = -0.070f,
                },
                new MapPosition()
                {
                    index = 10,
                    X = 0.068f,
                    Y = -2.34f,
                },
                new MapPosition()
                {
                    index = 11,
                    X = -0.430f,
                    Y = -2.862f,
                },
                new MapPosition()
                {
                    index = 12,
                    X = -2.090f,
                    Y = -3.340f,
                },
                new MapPosition()
                {
                    index = 13,
                    X = 0.308f,
                    Y = -3.838f,
                },
                new MapPosition()
                {
                    index = 14,
                    X = 1.189f,
                    Y = -4.43f,
                },
                new MapPosition
                {
                    index = POWER_STONE_MAP_POSITION_INDEX,
                    X = -10,
                    Y = -10,
                },
            },
            appearanceEnemyTypes: new List<AppearanceEnemyType>()
            {
                new AppearanceEnemyType
                {
                    // Entries are not sorted by weight, and bands follow list order. Here the 0.03
                    // entry owns [0.3825, 0.4125), between the two heavy entries.
                    Type = EnemyMasterType.Harisen8.GetValue(),
                    Odds = 0.3825f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Swim2.GetValue(),
                    Odds = 0.03f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Chinanago.GetValue(),
                    Odds = 0.3825f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Penguin.GetValue(),
                    Odds = 0.2f
                },
                new AppearanceEnemyType
                {
                    Type = EnemyMasterType.Urashima.GetValue(),
                    Odds = 0.005f
                }
            },
            mapObjects: new List<MapObject>()
            {
                new MapObject()
                {
                    // The objects after this one set UseYForOrder together with a YForOrder value
                    // that differs from Y. This class stores those values without using them.
                    SpriteName = "kani",
                    X = 0.000f,
                    Y = -4.25f
                },
                new MapObject()
                {
                    SpriteName = "suisou2",
                    X = -2.05f,
                    Y = -3.87f,
                    UseYForOrder = true,
                    YForOrder = -3.33f
                },
                new MapObject()
                {
                    SpriteName = "suisou1",
                    X = -1.88f,
                    Y = -0.81f,
                    UseYForOrder = true,
                    YForOrder = 0.198f
                },
                new MapObject()
                {
                    SpriteName = "ukiwa",
                    X = 1.532f,
                    Y = -0.070f,
                    UseYForOrder = true,
                    YForOrder = -0.06f
                },
                new MapObject()
                {
                    SpriteName = "irukasuisou",
                    X = 1.263f,
                    Y = -0.752f,
                    UseYForOrder = true,
                    YForOrder = -0.05f
                },
                new MapObject()
                {
                    SpriteName = "iruka2",
                    X = 1.757f,
                    Y = 0.235f,
                    UseYForOrder = true,
                    YForOrder = 1.27f
                },
            },
            bossType: EnemyMasterType.Jinbei.GetValue(),
            bossEncounterIntervalCount: 240,
            nextMapValue: null
        );

        /// <summary>
        /// Built with empty position, enemy and object lists and a null next map. GetMovingPoints
        /// gives an empty list here. The position and enemy helpers read a first or indexed entry
        /// and need a populated list.
        /// </summary>
        public static readonly MapType DemonicWorld = new MapType(
            value: MapMasterType.DemonicWorld,
            name: "こあくもんランド",
            systemName: "DemonicWorld",
            appearanceCountPerDay: 200,
            appearanceMax: 8,
            postions: new List<MapPosition>(),
            appearanceEnemyTypes: new List<AppearanceEnemyType>(),
            mapObjects: new List<MapObject>(),
            bossType: EnemyMasterType.SpaEgg.GetValue(),
            bossEncounterIntervalCount: 200,
            nextMapValue: null);

        /// <summary>
        /// Same shape as DemonicWorld: 200 appearances per day, empty lists, SpaEgg reused as boss
        /// id and no next map.
        /// </summary>
        public static readonly MapType Universe = new MapType(
            value: MapMasterType.Universe,
            name: "宇宙",
            systemName: "Universe",
            appearanceCountPerDay: 200,
            appearanceMax: 8,
            postions: new List<MapPosition>(),
            appearanceEnemyTypes: new List<AppearanceEnemyType>(),
            mapObjects: new List<MapObject>(),
            bossType: EnemyMasterType.SpaEgg.GetValue(),
            bossEncounterIntervalCount: 200,
            nextMapValue: null);


        /// <summary>
        /// Declared after every map field so that, under textual static initialization order, all
        /// ten references are already set when this list is built. Moved above them, it would hold
        /// nulls. Its order also decides the fallback in FindOrDefault, where Room comes first.
        /// </summary>
        private static readonly List<MapType> _types = new List<MapType>
        {
            Room,
            Park,
            Spa,
            SuperMarket,
            Restaurant,
            Zoo,
            Ramen,
            Aquarium,
            DemonicWorld,
            Universe,
        };

        /// <summary>
        /// Key compared by GetMapType and FindOrDefault. It is also interpolated into the sprite
        /// resource path in GetSprite.
        /// </summary>
        private readonly MapMasterType _value;

        private readonly string _name;
        private readonly string _systemName;
        /// <summary>
        /// Stored as float so that AppearanceCountPerSec divides without integer truncation. An int
        /// 144 / 86400 would give 0, while the float gives about 0.001667.
        /// </summary>
        private readonly float _appearanceCountPerDay;
        private readonly int _appearanceMax;
        /// <summary>
        /// Holds the exact list passed to the constructor, sentinel entry included. Every position
        /// helper reads it directly.
        /// </summary>
        private readonly List<MapPosition> _positions;
        /// <summary>
        /// Read only by GetRandomEnemyType; no public property exposes it.
        /// </summary>
        private readonly List<AppearanceEnemyType> _appearanceEnemyTypes;

        private readonly List<MapObject> _mapObjects;
        /// <summary>
        /// Int id handed to EnemyMaster.Find by GetBossEnemeyType.
        /// </summary>
        private readonly int _bossType;

        /// <summary>
        /// Exposed unchanged through BossEncounterIntervalCount; nothing in this class computes
        /// with it.
        /// </summary>
        private readonly float _bossEncounterIntervalCount;

        /// <summary>
        /// Null marks a map with no successor: Aquarium, DemonicWorld and Universe.
        /// </summary>
        private readonly MapMasterType? _nextMapValue;

        /// <summary>
        /// Private, so the static fields are the only instances. The lists are kept by reference,
        /// with no copy and no null or emptiness check.
        /// </summary>
        private MapType(
            MapMasterType value,
            string name,
            string systemName,
            float appearanceCountPerDay,
            int appearanceMax,
            List<MapPosition> postions,
            List<AppearanceEnemyType> appearanceEnemyTypes,
            List<MapObject> mapObjects,
            int bossType,
            float bossEncounterIntervalCount,
            MapMasterType? nextMapValue
            )
        {
            // Plain field assignments. The lists built in each static initializer become the
            // instance's own lists, shared with anything that reads Positions or MapObjects.
            _value = value;
            _name = name;
            _systemName = systemName;
            _appearanceCountPerDay = appearanceCountPerDay;
            _appearanceMax = appearanceMax;
            _positions = postions;
            _appearanceEnemyTypes = appearanceEnemyTypes;
            _mapObjects = mapObjects;
            _bossType = bossType;
            _bossEncounterIntervalCount = bossEncounterIntervalCount;
            _nextMapValue = nextMapValue;
        }

        public MapMasterType Value => _value;
        public string Name => _name;
        /// <summary>
        /// Daily appearance count as given, for example 144 for the chained maps and 200 for
        /// DemonicWorld and Universe.
        /// </summary>
        public float AppearanceCountPerDay => _appearanceCountPerDay;
        /// <summary>
        /// Spreads the daily count over 86400 seconds. For 144 per day that is about 0.001667 per
        /// second, one every 600 seconds. For 200 per day it is about 0.002315, one every 432
        /// seconds.
        /// </summary>
        public float AppearanceCountPerSec => _appearanceCountPerDay / (60 * 60 * 24);
        public int AppearanceMax => _appearanceMax;

        /// <summary>
        /// Returns the live list, not a copy. Changes made by a caller affect GetRandomPosition,
        /// both nearest-position searches and GetMovingPoints.
        /// </summary>
        public List<MapPosition> Positions => _positions;
        /// <summary>
        /// Returns the stored list itself; for maps built with an empty list it is empty rather
        /// than null.
        /// </summary>
        public List<MapObject> MapObjects => _mapObjects;
        public int BossType => _bossType;

        public float BossEncounterIntervalCount => _bossEncounterIntervalCount;
        public MapMasterType? NextMapValue => _nextMapValue;

        /// <summary>
        /// Returns the display name passed as name, not the systemName or the enum value.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Loads the map's picture from Unity Resources by a path derived from the map value.
        /// </summary>
        public Sprite GetSprite()
        {
            // The path is built from the string form of _value, so a value rendering as Room gives
            // Map/Type/Room.
            var resourcePath = $"Map/Type/{_value}";
            // Resources.Load returns null when no Sprite asset exists at that path under a
            // Resources folder, so callers should expect a possible null.
            return Resources.Load<Sprite>(resourcePath);
        }

        /// <summary>
        /// Strict lookup: Enumerable.First throws InvalidOperationException when no map in _types
        /// has the value. FindOrDefault is the non-throwing variant.
        /// </summary>
        public static MapType GetMapType(MapMasterType type)
        {
            // Linear scan over the ten entries; the first match wins.
            return _types.First(x => x.Value == type);
        }

        /// <summary>
        /// Never returns null while _types is non-empty. An unknown value yields Room, the first
        /// list entry.
        /// </summary>
        [NotNull]
        public static MapType FindOrDefault(MapMasterType mapType)
        {
            // The null-coalescing fallback only triggers when no value matches, since the stored
            // instances themselves are never null.
            return _types.FirstOrDefault(x => x.Value == mapType) ?? _types.First();
        }

        /// <summary>
        /// Returns the shared list instance. A caller adding or removing entries changes what
        /// GetMapType and FindOrDefault see.
        /// </summary>
        public static List<MapType> GetAll()
        {
            return _types;
        }

        /// <summary>
        /// Returns null when no position has the index, for example index 0 on any map other than
        /// Room, or any index on an empty list.
        /// </summary>
        [CanBeNull]
        public MapPosition GetPostionOrNullAt(int index)
        {
            // Matches the index field, so the sentinel can be fetched with index 999 even though
            // it sits in the last slot.
            return _positions.FirstOrDefault(x => x.index == index);
        }

        /// <summary>
        /// Falls back to the first listed position instead of null. GetPostionOrDefaultAt(0) on
        /// Park returns its index 1 at (-1.627, 2.919).
        /// </summary>
        [NotNull]
        public MapPosition GetPostionOrDefaultAt(int index)
        {
            // On an empty list the FirstOrDefault gives null and First then throws
            // InvalidOperationException.
            return _positions.FirstOrDefault(x => x.index == index) ?? _positions.First();
        }

        /// <summary>
        /// Returns the same entry the default fallback uses: index 0 on Room, index 1 on the other
        /// populated maps.
        /// </summary>
        [NotNull]
        public MapPosition FirstPostion()
        {
            return _positions.First();
        }

        /// <summary>
        /// Rejection sampling: it draws a uniform slot and retries whenever it hits the sentinel,
        /// so every non-sentinel entry is equally likely. With Room's 15 entries, each draw hits
        /// the sentinel with chance 1/15, and each returned position has chance 1/14.
        /// </summary>
        public MapPosition GetRandomPosition()
        {
            while (true)
            {
                // The int overload of Random.Range excludes its upper bound, so i stays between 0
                // and Count - 1.
                var i = UnityEngine.Random.Range(0, _positions.Count);

                // The method returns only once a non-999 entry is drawn, so the list must hold at
                // least one such entry.
                if (_positions[i].index != POWER_STONE_MAP_POSITION_INDEX)
                {
                    return _positions[i];
                }
            }
        }

        /// <summary>
        /// Returns the position closest to (x, y) by straight-line distance. The sentinel is a
        /// candidate too, but at (-10, -10) it only wins for targets far outside the real slots.
        /// </summary>
        public MapPosition GetNearPostion(float x, float y)
        {
            var targetPosition = new Vector2(x, y);

            // Seed larger than any real distance, so the first entry examined always replaces it.
            // From (0, 0) the sentinel is about 14.14 away, and real slots about 5 at most.
            var distance = 10000f;
            // Seeded with the first entry, which also makes the list non-empty a precondition.
            var result = _positions[0];

            foreach (var pos in _positions)
            {
                var pos2 = new Vector2(pos.X, pos.Y);
                // Vector2 subtraction and magnitude give Euclidean distance. For Room and target
                // (1.8, 0.1), index 7 at (1.82, 0.04) is about 0.063 away.
                var d = (targetPosition - pos2).magnitude;

                // The strict comparison means that on an exact tie the earlier listed entry is
                // kept.
                if (d < distance)
                {
                    result = pos;
                    distance = d;
                }
            }
            return result;
        }

        /// <summary>
        /// Same nearest search as GetNearPostion, but any position whose index appears in indexs is
        /// skipped. Passing 999 in the list keeps the sentinel out.
        /// </summary>
        public MapPosition GetNearPositionWithoutTargetPositions(float x, float y, List<int> indexs)
        {
            var targetPosition = new Vector2(x, y);

            var distance = 10000f;
            // Stays the first entry when every entry is excluded, even if that entry's own index
            // is in indexs. The first entry is also kept when it is simply the closest.
            var result = _positions[0];

            foreach (var pos in _positions)
            {
                // Linear scan of the exclusion list for each position, so cost grows with
                // positions times excluded indices. Duplicates in indexs change nothing.
                if (indexs.Any(index => index == pos.index))
                {
                    continue;
                }

                var pos2 = new Vector2(pos.X, pos.Y);
                var d = (targetPosition - pos2).magnitude;

                if (d < distance)
                {
                    result = pos;
                    distance = d;
                }
            }
            return result;
        }

        /// <summary>
        /// Resolves the stored boss id through EnemyMaster.Find; the lookup's behaviour for an
        /// unknown id is decided there.
        /// </summary>
        public EnemyMasterData GetBossEnemeyType()
        {
            return EnemyMaster.Find(BossType);
        }

        /// <summary>
        /// Weighted pick: the first pass sums all Odds, then one draw in [0, sum] is located in the
        /// running bands of the second pass. Weights need not total 1; Spa's 1.01 just scales every
        /// chance by 1 / 1.01.
        /// </summary>
        public AppearanceEnemyType GetRandomEnemyType()
        {
            // Summing first lets each map's odds be relative weights; Ramen's 0.995 still gives a
            // full distribution.
            var total = 0f;
            foreach (var e in _appearanceEnemyTypes)
            {
                total += e.Odds;
            }
            // The float overload of Random.Range includes both ends, so the draw can equal the
            // total exactly.
            var random = UnityEngine.Random.Range(0f, total);

            total = 0f;
            // Default result when the draw matches no band, for example when it equals the full
            // total. It also makes a non-empty enemy list a precondition.
            var result = _appearanceEnemyTypes[0];
            foreach (var e in _appearanceEnemyTypes)
            {
                // Bands are half-open [total, total + Odds). For Room, a draw of 0.97 misses
                // [0.77, 0.97) and lands in the last band [0.97, 1.0).
                if (random >= total && random < total + e.Odds)
                {
                    result = e;
                    break;
                }
                // Advances the running total only after a miss, so each band starts where the
                // previous one ended.
                total += e.Odds;
            }
            return result;
        }

        /// <summary>
        /// Builds a new list on each call, so callers may modify it freely. Every chained map
        /// yields exactly one moving point, and DemonicWorld and Universe yield an empty list.
        /// </summary>
        public List<MapPosition> GetMovingPoints() {
            return _positions.Where(x => x.IsMovingPoint).ToList();
        }
    }
}

/*
 * Extension methods on PhotoQuestMapType that give a quest ID base, the matching MapType, whether
 * a quest fits the current map, and a header sprite name. CanAccept builds on ToMapType and treats
 * Anywhere as matching any map, including a null current map.
 */
namespace Telrinia
{
    public static class PhotoQuestMapTypeMethods
    {
        /// <summary>
        /// マップごとの写真クエストIDの開始番号. 各マップのクエストIDはこの値 + 連番になります.
        /// </summary>
        public static int GetQuestIdOrder(this PhotoQuestMapType mapType)
        {
            // Casts the enum's numeric value, so a type with value 3 starts at 300. Renumbering
            // the enum changes every quest ID derived from it.
            return (int) mapType * 100;
        }

        /// <summary>
        /// 写真クエストの対象マップを返します. どこでもよいクエスト(Anywhere)はnullです.
        /// </summary>
        public static MapType ToMapType(this PhotoQuestMapType mapType)
        {
            switch (mapType)
            {
                case PhotoQuestMapType.Anywhere: return null;
                case PhotoQuestMapType.Room: return MapType.Room;
                case PhotoQuestMapType.Supermarket: return MapType.SuperMarket;
                case PhotoQuestMapType.Park: return MapType.Park;
                case PhotoQuestMapType.Restaurant: return MapType.Restaurant;
                case PhotoQuestMapType.Ramen: return MapType.Ramen;
                case PhotoQuestMapType.Aquarium: return MapType.Aquarium;
                case PhotoQuestMapType.Zoo: return MapType.Zoo;
                case PhotoQuestMapType.Spa: return MapType.Spa;
                case PhotoQuestMapType.DemonicWorld: return MapType.DemonicWorld;
                case PhotoQuestMapType.Universe: return MapType.Universe;
            }

            // Reached only for an enum value with no case above. It calls AssertUtils.Failure and
            // then falls back to null, the same result as Anywhere.
            AssertUtils.Failure("PhotoQuestMapTypeMethods ToMapType");
            return null;
        }

        /// <summary>
        /// 現在のマップでこの写真クエストを達成できるならtrueを返します.
        /// </summary>
        public static bool CanAccept(this PhotoQuestMapType mapType, MapType currentMapType)
        {
            if (mapType == PhotoQuestMapType.Anywhere)
            {
                return true;
            }

            var questMapType = mapType.ToMapType();
            // A null on either side counts as no match, so an unmapped quest map type or a missing
            // current map rejects the quest.
            return questMapType != null && currentMapType != null && questMapType.Value == currentMapType.Value;
        }

        /// <summary>
        /// 写真図鑑のマップ見出し画像の名前を返します.
        /// </summary>
        public static string GetSpriteName(this PhotoQuestMapType mapType)
        {
            // Uses the lowercased enum name, so Supermarket gives "header_supermarket", and the
            // sprite assets must follow that naming.
            return "header_" + mapType.ToString().ToLower();
        }
    }
}

/*
 * Maps each item kind to the Japanese explanation text the shop shows for it, as an extension
 * method, so callers can write kind.GetShopDescription().
 */
namespace Telrinia {
    public static class ItemKindMasterTypeMethods {
        public static string GetShopDescription(this ItemKindType itemKindType) {
            switch(itemKindType) {
                case ItemKindType.GOHAN:
                    return "ご飯じゃ。わんにゃいとはご飯を食べないと弱くなってしまうぞ！！いいものをあげるとステータスが一時的にあがるのじゃ！";
                case ItemKindType.OYATSU:
                    return "おやつじゃ。一定時間忠誠心がアップして強くなるのじゃ。こあくもんがたくさんいるときにあげるとよいぞ。";
                case ItemKindType.FRUIT:
                    return "フルーツじゃ。一定時間こあくもん発見率がアップするのじゃ。パワーストーンのＨＰがすくないときやこあくもんがたくさんきそうなときに使うのじゃ。";
                case ItemKindType.DRINK:
                    return "わんにゃいとが一度だけものすごく強くなるワシ特性ドリンクじゃ。ボス退治には必須じゃぞ！";
                case ItemKindType.DRUG:
                    return "わんにゃいとをその場で回復できるワシ特性のアイテムじゃ。タイミングをよく考えてつかうのじゃ！";
                case ItemKindType.POSE:
                    return "わんにゃいとにあげてみるのじゃ。うまく使ってシャッターチャンスじゃ！";
            }
            // Kinds without a case here, such as MONEY, are reported through AssertUtils.Failure,
            // and the method then returns an empty string.
            AssertUtils.Failure("ItemKindType GetShopDescription");
            return string.Empty;
        }
    }
}

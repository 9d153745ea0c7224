/*
 * Shop description text for each item kind, with one constant per ItemKindType member except
 * MONEY, which has no entry here.
 */
namespace Telrinia
{
public static class ItemKindMasterTypeConstants
{
	/// <summary>
	/// Unlike the god voice strings, none of these texts contain \n.
	/// </summary>
	public const string GohanShopDescription = "ご飯じゃ。わんにゃいとはご飯を食べないと弱くなってしまうぞ！！いいものをあげるとステータスが一時的にあがるのじゃ！";
	public const string OyatsuShopDescription = "おやつじゃ。一定時間忠誠心がアップして強くなるのじゃ。こあくもんがたくさんいるときにあげるとよいぞ。";
	public const string FruitShopDescription = "フルーツじゃ。一定時間こあくもん発見率がアップするのじゃ。パワーストーンのＨＰがすくないときやこあくもんがたくさんきそうなときに使うのじゃ。";
	public const string DrinkShopDescription = "わんにゃいとが一度だけものすごく強くなるワシ特性ドリンクじゃ。ボス退治には必須じゃぞ！";
	public const string DrugShopDescription = "わんにゃいとをその場で回復できるワシ特性のアイテムじゃ。タイミングをよく考えてつかうのじゃ！";
	public const string PoseShopDescription = "わんにゃいとにあげてみるのじゃ。うまく使ってシャッターチャンスじゃ！";
}
}

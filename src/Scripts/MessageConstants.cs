/*
 * User-facing Japanese error and status messages for network, purchase and Twitter failures.
 */
namespace Telrinia
{
public static class MessageConstants
{
	/// <summary>
	/// UnknownError and NetworkError hold the same text, so the user cannot tell them apart.
	/// </summary>
	public const string UnknownError = "通信に失敗しました。\n通信環境をご確認ください。";
	public const string ApiCredentialUnAvailableError = "通信環境か端末時刻をご確認ください。";
	public const string NetworkError = "通信に失敗しました。\n通信環境をご確認ください。";
	public const string PreviousePurchaseInProgress = "以前の購入情報の処理中です。";
	public const string PaymentNotEnoughMoneyError = "ゴッドコインが不足しています。";
	public const string TwitterTimestampOutOfBoundsError = "Twitter機能が利用できません。\nTwitter機能の利用には\n日付と時刻の設定が正しく\n西暦設定となっている必要があります。";
}
}

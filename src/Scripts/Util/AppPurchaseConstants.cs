/*
 * Compile-time switch, fixed to true, for checking store receipts on the device.
 */
namespace Telrinia
{
    public static class AppPurchaseConstants
    {
        /// <summary>
        /// 購入時にストアのレシートを端末で検証するかどうか
        /// </summary>
        public const bool IsReceiptValidationEnabled = true;
    }
}

namespace Telrinia
{
    /// <summary>
    /// 購入ボタンを押した時の受付結果
    /// </summary>
    public enum AppPurchaseHookOnClickBuyButtonResult
    {
        // 購入処理を始めた
        Purchase = 0,
        // ストアの購入処理が進行中
        PurchaseInProgressOnSystem = 1,
        // 以前の購入情報の処理中
        PurchaseInProgress = 2,
    }
}

/*
 * The two answers of a yes/no alert, with Yes as 0 and No as 1.
 */
namespace Telrinia
{
    /// <summary>
    /// 「はい／いいえ」アラートで押されたボタン
    /// </summary>
    public enum AlertYesNoClickType
    {
        YES = 0,
        NO = 1,
    }
}

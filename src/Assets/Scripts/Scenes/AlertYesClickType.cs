namespace Telrinia
{
    /// <summary>
    /// 「はい」だけのアラートで押されたボタン
    /// </summary>
    public enum AlertYesClickType
    {
        YES = 0,
    }
}

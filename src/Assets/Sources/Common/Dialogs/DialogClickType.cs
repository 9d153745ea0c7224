/*
 * Button enums for yes-only and yes/no dialogs, both with Yes as 0, so the first button has the
 * same value in each.
 */
namespace Telrinia
{
    /// <summary>
    /// ダイアログで押されたボタン。ダイアログのボタン構成ごとに列挙を分けています。
    /// </summary>
    public static class DialogClickType
    {
        public enum Yes
        {
            Yes = 0,
        }

        public enum YesNo
        {
            Yes = 0,
            No = 1,
        }
    }
}

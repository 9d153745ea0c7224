/*
 * Contracts for dialogs. IDialog shows data, reports the chosen button and supplies the value used
 * when the background is tapped. IUIPopupsDialog only needs Hide.
 */
using System;

namespace DialogInterface
{
    /// <summary>
    /// データを表示して、押されたボタンを通知するダイアログ
    /// </summary>
    public interface IDialog<TClickType, TDataType>
    {
        void Show(TDataType data);

        // 背景をタップしてキャンセルした時に返す値
        TClickType GetCancelType();

        IObservable<TClickType> GetClickEvent();
    }

    /// <summary>
    /// UIPopupsの下に置かれ、まとめて閉じられるダイアログ
    /// </summary>
    public interface IUIPopupsDialog
    {
        void Hide();
    }
}

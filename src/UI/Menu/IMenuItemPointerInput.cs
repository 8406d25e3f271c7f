using System;
using UniRx;

namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// ポインタ入力通知対象のIFプロトコル
    /// </summary>
    public interface IMenuItemPointerInput
    {
        /// <summary>
        /// 利用者（メニュー因子が状態通知をここに流す）
        /// </summary>
        IObservable<Unit> Focused { get; }
        /// <summary>
        /// 利用者（メニュー因子が状態通知をここに流す）
        /// </summary>
        IObservable<Unit> Clicked { get; }
    }
}

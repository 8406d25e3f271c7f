using System;
using System.Threading;
using System.Collections.Generic;
using UniRx;
using Cysharp.Threading.Tasks;

namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// Enter sets the starting focus and whether input starts enabled. Decided carries the index
    /// chosen; dispose the presenter to end its subscriptions.
    /// </summary>
    public interface IMenuPresenter : IDisposable
    {
        /// <summary>
        /// メニュー表示の開始を通知
        /// </summary>
        /// <param name="initialFocusIndex">開始時に有効状態で表示するインデックス</param>
        /// <param name="isInitialEnabled">表示直後には入力処理有効状態にする</param>
        UniTask Enter( int initialFocusIndex, bool isInitialEnabled = true, IReadOnlyDictionary<string, object> args = null, CancellationToken cancellationToken = default );
        /// <summary>
        /// メニュー表示の終了を通知
        /// </summary>
        UniTask Exit( CancellationToken cancellationToken = default );
        /// <summary>
        /// 入力処理状態を変更する
        /// </summary>
        /// <param name="isEnabled">入力処理状態</param>
        void SetEnabled( bool isEnabled );
        /// <summary>
        /// インデックスへフォーカス
        /// </summary>
        /// <param name="focusIndex">フォーカスしたいインデックス</param>
        void Focus( int focusIndex );
        /// <summary>
        /// フォーカス中のインデックス
        /// </summary>
        IReadOnlyReactiveProperty<int> FocusingIndex { get; }
        /// <summary>
        /// メニューの決定通知（あとからキーヘルプ情報を追加します。）
        /// </summary>
        IObservable<int> Decided { get; }
        /// <summary>
        /// メニューのキャンセル通知
        /// </summary>
        IObservable<Unit> Cancelled { get; }
    }
}

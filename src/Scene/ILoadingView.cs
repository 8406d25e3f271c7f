/*
 * Loading screen view that starts loading, optionally at once, finishes it through an awaitable
 * call, and exposes a float progress sink.
 */
using System;
using UniRx;
using Cysharp.Threading.Tasks;

namespace ObnoZo.Scene
{
    /// <summary>
    /// ロード画面のView
    /// </summary>
    public interface ILoadingView
    {
        UniTask StartLoading( bool isImmediate );
        UniTask FinishLoading();
        /// <summary>
        /// 進捗を取る予定
        /// </summary>
        IProgress<float> Progress { get; }
    }
}

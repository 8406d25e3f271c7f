using System;
using UniRx;

namespace ObnoZo.Time
{
    /// <summary>
    /// ポーズ可能なタイマー
    /// </summary>
    public interface IPausableTimer : IPausable
    {
        /// <summary>
        /// 指定した時間でタイマーをスタートさせる。
        /// インターフェイス定義をJIT展開したアプリ側が影響を受けるので、これ以上引数を増やさないでください。
        /// </summary>
        /// <param name="duration">期待時間（単位なし）</param>
        /// <returns>完了時に通知</returns>
        IObservable<Unit> StartTimer( float duration );
    }
}

using System;
using UnityEngine;

namespace ObnoZo.Time
{
    /// <summary>
    /// ゲームの時間を管理し、毎秒通知するストップウォッチクラスのインターフェイス
    /// ひとつ上の階層にあるIPausableインターフェースを入力する
    /// </summary>
    public interface IClock : IReadOnlyPausable
    {
        /// <summary>
        /// 毎秒通知するイベント
        /// </summary>
        IObservable<float> OnUpdated { get; }
    }
}

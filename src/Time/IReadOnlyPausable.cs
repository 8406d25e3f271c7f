using UniRx;

namespace ObnoZo.Time
{
    /// <summary>
    /// ポーズ可能クラスの読み取り専用インターフェイス
    /// </summary>
    public interface IReadOnlyPausable
    {
        /// <summary>
        /// ポーズ状態を購読できるようにする
        /// </summary>
        IReadOnlyReactiveProperty<bool> IsPausing { get; }
    }
}

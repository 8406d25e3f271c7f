namespace ObnoZo.Time
{
    /// <summary>
    /// ポーズ可能クラスのインターフェイス
    /// </summary>
    public interface IPausable : IReadOnlyPausable
    {
        /// <summary>
        /// ポーズを実行する
        /// </summary>
        void Pause();
        /// <summary>
        /// ポーズを解除する
        /// </summary>
        void Resume();
    }
}

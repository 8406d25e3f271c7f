namespace ObnoZo.MasterData
{
    /// <summary>
    /// インデックスを持つオブジェクトのインターフェイス
    /// /// </summary>
    public interface IIndexable
    {
        /// <summary>
        /// インデックス
        /// </summary>
        int Index { get; }
    }
}

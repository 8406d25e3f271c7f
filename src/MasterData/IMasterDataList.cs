namespace ObnoZo.MasterData
{
    /// <summary>
    /// インデックスで値を返せるリスト
    /// </summary>
    public interface IMasterDataList<T> where T : IIndexable
    {
        /// <summary>
        /// インデックスで値を取得します。範囲外ならdefaultを返します。
        /// </summary>
        T TryGetFromIndex( int index );

        /// <summary>
        /// このリストに含まれている要素数
        /// </summary>
        int Count { get; }
    }
}

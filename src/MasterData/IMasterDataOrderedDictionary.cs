using System.Collections.Generic;

namespace ObnoZo.MasterData
{
    /// <summary>
    /// インデックス又はIDで値を返せる順序つき辞書
    /// </summary>
    /// <typeparam name="T"><see cref="IIndexable"/>且つ<see cref="IIdentifiable"/>を実装していないといけない</typeparam>
    public interface IMasterDataOrderedDictionary<T> where T : IIndexable, IIdentifiable
    {
        /// <summary>
        /// インデックスで値を取得します。見つからなかったら<see langword="null"/>を返します。
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        T TryGetFromIndex( int index );
        /// <summary>
        /// Idで値を取得します。見つからなかったら<see langword="null"/>を返します。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        T TryGetFromId( string id );
        /// <summary>
        /// この順序つき辞書に含まれている要素数
        /// </summary>
        int Count { get; }
        /// <summary>
        /// この順序つき辞書の値の列挙体
        /// </summary>
        IEnumerable<T> Enumerable { get; }
    }
}

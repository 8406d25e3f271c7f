using System;
using System.Collections.Generic;

namespace ObnoZo.SaveData
{
    /// <summary>
    /// One visitor reads or writes each field. A field whose supported version does not apply takes
    /// its default value. Each field uses its own cipher key, so a field's key must stay the same
    /// across versions or old saves will not decode.
    /// </summary>
    public interface ISaveDataVisitor
    {
        /// <summary>
        /// データを見る
        /// </summary>
        /// <param name="target">変数</param>
        /// <param name="supportVersion">見る必要があるバージョン</param>
        /// <param name="cipherKey">暗号キー</param>
        /// <param name="defaultValue">デフォルト値</param>
        void VisitBool( ref bool target, int supportVersion, uint cipherKey, bool defaultValue );

        /// <summary>
        /// データを見る
        /// </summary>
        /// <param name="target">変数</param>
        /// <param name="supportVersion">見る必要があるバージョン</param>
        /// <param name="cipherKey">暗号キー</param>
        /// <param name="defaultValue">デフォルト値</param>
        void VisitInt( ref int target, int supportVersion, uint cipherKey, int defaultValue );

        /// <summary>
        /// データを見る
        /// </summary>
        /// <param name="target">変数</param>
        /// <param name="supportVersion">見る必要があるバージョン</param>
        /// <param name="sizeCipherKey">サイズに対する暗号キー</param>
        /// <param name="cipherKeyList">個別のデータの暗号キーリスト</param>
        /// <param name="defaultValueList">デフォルト値</param>
        void VisitIntArray( ref int[] target, int supportVersion, uint sizeCipherKey, IReadOnlyList<uint> cipherKeyList, IReadOnlyList<int> defaultValueList );

        /// <summary>
        /// データを見る
        /// </summary>
        /// <param name="target">変数</param>
        /// <param name="supportVersion">見る必要があるバージョン</param>
        /// <param name="cipherKey">暗号キー</param>
        /// <param name="defaultValue">デフォルト値</param>
        void VisitFloat( ref float target, int supportVersion, uint cipherKey, float defaultValue );

        /// <summary>
        /// データを見る
        /// </summary>
        /// <param name="target">変数</param>
        /// <param name="supportVersion">見る必要があるバージョン</param>
        /// <param name="sizeCipherKey">サイズに対する暗号キー</param>
        /// <param name="dataCipherKeySeed">個別のデータの暗号キーの種</param>
        void VisitIntIntDictionary( ref Dictionary<int, int> target, int supportVersion, uint sizeCipherKey, uint dataCipherKeySeed );

        /// <summary>
        /// データを見る
        /// </summary>
        /// <param name="target">変数</param>
        /// <param name="supportVersion">見る必要があるバージョン</param>
        /// <param name="cipherKey">暗号キー</param>
        /// <param name="defaultValue">デフォルト値</param>
        void VisitTimeSpan( ref TimeSpan target, int supportVersion, ulong cipherKey, TimeSpan defaultValue );

        /// <summary>
        /// データを見る
        /// </summary>
        /// <param name="target">変数</param>
        /// <param name="supportVersion">見る必要があるバージョン</param>
        /// <param name="cipherKey">暗号キー</param>
        /// <param name="defaultValue">デフォルト値</param>
        void VisitDateTime( ref DateTime target, int supportVersion, ulong cipherKey, DateTime defaultValue );

        /// <summary>
        /// データを見る
        /// </summary>
        /// <typeparam name="Type">ターゲットデータのタイプ（実体生成可能、IVisitable 実装の型）</typeparam>
        /// <param name="target">対象データ</param>
        /// <param name="supportVersion">見られるバージョン</param>
        /// <param name="sizeCipherKey">サイズに対する暗号キー</param>
        void VisitList<Type>( List<Type> target, int supportVersion, uint sizeCipherKey ) where Type : IVisitable, new();
    }
}

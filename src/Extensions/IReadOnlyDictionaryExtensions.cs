/*
 * Extension helpers over IReadOnlyDictionary: copying into a Dictionary through LINQ's key and
 * value selector overload, looking up a key with a fallback, and testing int-valued flags. Both
 * flag checks read through GetValueOrDefault, so a key that is absent from the dictionary counts
 * as a flag value of 0.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObnoZo.Extensions
{
    public static class IReadOnlyDictionaryExtensions
    {
        /// <summary>
        /// System.Dictionary型に変換します。
        /// サイズが大きい場合、ディクショナリ・ルックアップテーブルからの変換で
        /// パフォーマンス上有利になる場合があります。
        /// </summary>
        /// <typeparam name="TKey">キー型</typeparam>
        /// <typeparam name="TValue">バリュー型</typeparam>
        /// <param name="source">ソース</param>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>( this IReadOnlyDictionary<TKey, TValue> source )
            => source.ToDictionary( pair => pair.Key, pair => pair.Value );

        /// <summary>
        /// 値を取得し、キーが存在しない場合、デフォルト値を返します。
        /// </summary>
        /// <typeparam name="TKey">キー型</typeparam>
        /// <typeparam name="TValue">バリュー型</typeparam>
        /// <param name="source">ソース</param>
        /// <param name="key">キー</param>
        /// <param name="defaultValue">デフォルト値</param>
        /// <returns>値</returns>
        public static TValue GetValueOrDefault<TKey, TValue>( this IReadOnlyDictionary<TKey, TValue> source, TKey key, TValue defaultValue = default )
        {
            // On a missing key, defaultValue is returned instead; it is default(TValue) unless the
            // caller passes one.
            if( source.TryGetValue( key, out var value ) )
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// 指定したフラグキーのいずれかが立っているかを返します。
        /// </summary>
        /// <typeparam name="TKey">キー型</typeparam>
        /// <param name="source">ソース</param>
        /// <param name="keys">キー列</param>
        /// <returns></returns>
        public static bool IsEitherFlagOn<TKey>( this IReadOnlyDictionary<TKey, int> source, IReadOnlyList<TKey> keys )
        {
            for( var i = 0; i < keys.Count; ++i )
            {
                // Only a positive value counts as on. With {a:-1, b:2} and keys [a, b], the check
                // returns true at b. An empty keys list returns false.
                if( source.GetValueOrDefault( keys[ i ] ) > 0 )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 指定したフラグキーがすべて立っているかを返します。
        /// </summary>
        /// <typeparam name="TKey">キー型</typeparam>
        /// <param name="source">ソース</param>
        /// <param name="keys">キー列</param>
        /// <returns></returns>
        public static bool IsAllFlagOn<TKey>( this IReadOnlyDictionary<TKey, int> source, IReadOnlyList<TKey> keys )
        {
            for( var i = 0; i < keys.Count; ++i )
            {
                // Only exactly 0 counts as off here, so a negative value passes this check even
                // though IsEitherFlagOn does not treat it as on. An empty keys list returns true.
                if( source.GetValueOrDefault( keys[ i ] ) == 0 )
                {
                    return false;
                }
            }

            return true;
        }
    }
}

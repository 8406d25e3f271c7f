using UnityEngine;

namespace ObnoZo.Asset
{
    /// <summary>
    /// Resourcesファイルのキャッシュ分類辞書
    /// </summary>
    /// <typeparam name="AssetType">資産型</typeparam>
    public interface IAssetCacheDictionary<KeyType, AssetType> where AssetType : Object
    {
        /// <summary>
        /// 指定したキーのデータを取得します。キャッシュされていない場合はキャッシュします。
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns></returns>
        AssetType GetData( KeyType key );
        /// <summary>
        /// 指定したキーのデータを取得します。
        /// 存在しないキーのの場合はnullを返します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns></returns>
        AssetType TryGetData( KeyType key );
    }
}

/*
 * Caches assets loaded from Unity's Resources folder, keyed by any type and found under a fixed
 * path prefix. Preload loads only on a cache miss and stores only non-null results, so a key whose
 * asset is missing stays uncached and is looked up again on every later call. GetData and
 * TryGetData both fill the cache through Preload before they read it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ObnoZo.Asset
{
    /// <summary>
    /// Resourcesファイルのキャッシュ分類辞書
    /// </summary>
    /// <typeparam name="KeyType">キーの型</typeparam>
    /// <typeparam name="AssetType">資産（=Assetが配置されたエリア）型</typeparam>
    public class AssetCacheDictionary<KeyType, AssetType> : IAssetCacheDictionary<KeyType, AssetType> where AssetType : Object
    {
        Dictionary<KeyType, AssetType> m_Dictionary = new();
        readonly string c_RootPath;

        public AssetCacheDictionary( string rootPath )
        {
            c_RootPath = rootPath;
        }

        /// <summary>
        /// 指定したキーのデータをキャッシュします
        /// </summary>
        /// <param name="key">キー</param>
        public void Preload( KeyType key )
        {
            if( m_Dictionary.ContainsKey( key ) == false )
            {
                // The path is the root string followed directly by the key's text, with no
                // separator added: root "Icons/" and key 3 load "Icons/3".
                var assetData = Resources.Load<AssetType>( c_RootPath + key );
                if( assetData == null )
                {
                    return;
                }

                m_Dictionary.Add( key, assetData );
            }
        }

        public bool IsLoaded( KeyType key )
        {
            return m_Dictionary.ContainsKey( key );
        }

        /// <summary>
        /// 指定したキーのデータを取得します。キャッシュされていない場合はキャッシュします。
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns></returns>
        public AssetType GetData( KeyType key )
        {
            if( m_Dictionary.ContainsKey( key ) == false )
            {
                Preload( key );
            }

            // If the load failed, the key is still absent and this indexer throws
            // KeyNotFoundException, while TryGetData returns null in that case.
            return m_Dictionary[ key ];
        }

        /// <summary>
        /// 指定したキーのデータを取得します。存在しない場合はnullを返します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns></returns>
        public AssetType TryGetData( KeyType key )
        {
            if( m_Dictionary.ContainsKey( key ) == false )
            {
                Preload( key );
            }

            if( m_Dictionary.ContainsKey( key ) == true )
            {
                return m_Dictionary[ key ];
            }
            else
            {
                return null;
            }
        }
    }
}

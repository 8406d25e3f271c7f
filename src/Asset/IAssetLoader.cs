using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace ObnoZo.Asset
{
    /// <summary>
    /// Each successful load must be matched by one Dispose on its result before the asset is
    /// unloaded.
    /// </summary>
    public interface IAssetLoader
    {
        /// <summary>
        /// 非同期に資産をロードします。
        /// 戻り値である Disposable オブジェクトの Dispose メソッドを成功した回数と同じだけ呼ぶことで
        /// アンロードされます。
        /// </summary>
        /// <typeparam name="T">アセットの型</typeparam>
        /// <param name="address">アドレス</param>
        /// <param name="cancellationToken">非同期操作キャンセルのためのトークン</param>
        /// <returns>ロード済みアセットを管理する Disposable オブジェクト</returns>
        UniTask<IDisposableAsset<T>> LoadAssetAsync<T>( string address, CancellationToken cancellationToken = default );

        /// <summary>
        /// 非同期にプレハブの資産をインスタンス化します。
        /// 戻り値である Disposable オブジェクトの Dispose メソッドを成功した回数と同じだけ呼ぶことで
        /// アンロードされます。
        /// </summary>
        /// <param name="address">アドレス</param>
        /// <param name="parent">親トランスフォーム</param>
        /// <param name="instantiateInWorldSpace">true でワールド座標を維持して親を設定</param>
        /// <param name="cancellationToken">非同期操作キャンセルのためのトークン</param>
        /// <returns>ロード済みアセットを管理する Disposable オブジェクト</returns>
        UniTask<IDisposableAsset<GameObject>> InstantiateAsync( string address, Transform parent = null, bool instantiateInWorldSpace = false, CancellationToken cancellationToken = default );
    }

    /// <summary>
    /// Owns one successful load; disposing it releases that load once.
    /// </summary>
    public interface IDisposableAsset<T> : System.IDisposable
    {
        /// <summary>
        /// ロード済みアセット
        /// </summary>
        T Asset { get; }
    }
}

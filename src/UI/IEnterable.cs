using System.Threading;
using Cysharp.Threading.Tasks;

namespace ObnoZo.UI
{
    /// <summary>
    /// メニューの開始・終了処理で使われるインターフェイス
    /// </summary>
    public interface IEnterable
    {
        /// <summary>
        /// メニューに入る演出処理
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        UniTask Enter( CancellationToken cancellationToken = default );
        /// <summary>
        /// メニューから出る演出処理
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        UniTask Exit( CancellationToken cancellationToken = default );
    }
}

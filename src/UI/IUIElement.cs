/*
 * A scene UI part with awaitable Enter and Exit steps, each cancellable through an optional token.
 */
using System.Threading;
using Cysharp.Threading.Tasks;

namespace ObnoZo.UI
{
    /// <summary>
    /// シーンで扱うUI部品のインターフェイスです。
    /// </summary>
    public interface IUIElement
    {
        UniTask Enter( CancellationToken cancellationToken = default );
        UniTask Exit( CancellationToken cancellationToken = default );
    }
}

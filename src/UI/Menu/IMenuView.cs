/*
 * A menu view that holds its item nodes and offers awaitable Enter and Exit, focus changes by
 * index and input enabling. Enter takes the initial enabled state.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace ObnoZo.UI.Menu
{
    public interface IMenuView
    {
        IReadOnlyList<IMenuItemNode> Nodes { get; }
        void ChangeFocus( int index );
        UniTask Enter( bool isInitialEnabled, CancellationToken cancellationToken = default );
        UniTask Exit( CancellationToken cancellationToken = default );
        void SetEnabled( bool isEnabled );
    }
}

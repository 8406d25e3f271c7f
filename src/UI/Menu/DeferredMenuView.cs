/*
 * Menu view that builds its real controllable view only when Enter is called. It creates that view
 * from the menu items, cursors, enterable and enablable components found on this object, then
 * forwards every other call to it. Nodes, ChangeFocus, SetEnabled and Exit all read the underlying
 * view, so Enter must run before them.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace ObnoZo.UI.Menu
{
    public sealed class DeferredMenuView : MonoBehaviourEx, IMenuView
    {
        public IReadOnlyList<IMenuItemNode> Nodes => _underlying.Nodes;

        private IControllableMenuView _underlying;

        public void ChangeFocus(int index)
        {
            _underlying.ChangeFocus(index);
        }

        public void SetEnabled(bool isEnabled)
        {
            _underlying.SetEnabled(isEnabled);
        }

        public UniTask Enter(bool isInitialEnabled, System.Threading.CancellationToken cancellationToken = default)
        {
            // Each call to Enter builds a new underlying view and replaces the previous one.
            _underlying = MenuViewFactory.CreateMenuView(
                MenuViewUtil.GetMenuItems(this),
                MenuViewUtil.GetCursors(this),
                GetComponent<IEnterable>(),
                GetComponent<IEnablable>(),
                null
            );
            return _underlying.Enter(isInitialEnabled, cancellationToken);
        }

        public UniTask Exit(System.Threading.CancellationToken cancellationToken = default)
        {
            return _underlying.Exit(cancellationToken);
        }
    }
}

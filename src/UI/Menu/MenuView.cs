/*
 * Turns a list of items into the view a presenter drives by index. ChangeFocus clears the focus on
 * the previous item, or on every item before any focus, sets it on the new one, gives that item's
 * exposed args to every cursor and scrolls to its anchor. Enter applies the enabled state first,
 * then runs the enterable's and every cursor's Enter together, and completes when all of them
 * finish; Exit runs their Exit the same way. Pointer focus and clicks of items that implement
 * IMenuItemPointerInput are turned into item indices once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UniRx;

namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// Menu view built from items and cursors: the cursors follow the focused item's args, and the
    /// scroll view, when given, follows its anchor.
    /// </summary>
    internal sealed class MenuView : IControllableMenuView
    {
        private readonly IReadOnlyList<IMenuItem> m_MenuItems;
        private readonly IReadOnlyList<IMenuCursor> m_Cursors;
        private readonly IEnterable m_Enterable;
        private readonly IEnablable m_Enablable;
        private readonly IScrollView m_ScrollView;

        private readonly Subject<int> m_ItemFocused = new Subject<int>();
        private readonly Subject<int> m_ItemClicked = new Subject<int>();

        /// <summary>
        /// -1 until the first ChangeFocus, which unfocuses every item: a view built again over the
        /// same items (DeferredMenuView on each Enter) does not know which one was focused before.
        /// </summary>
        private int m_FocusingIndex = -1;

        public IReadOnlyList<IMenuItemNode> Nodes => m_MenuItems;
        public IObservable<int> ItemFocused => m_ItemFocused;
        public IObservable<int> ItemClicked => m_ItemClicked;

        public MenuView(IReadOnlyList<IMenuItem> menuItems, IReadOnlyList<IMenuCursor> cursors, IEnterable enterable, IEnablable enablable, IScrollView scrollView)
        {
            m_MenuItems = menuItems;
            // A null cursor list becomes empty, so the cursor loops in ChangeFocus, Enter and Exit
            // do nothing; the item list is read in the constructor and must not be null.
            m_Cursors = cursors ?? Array.Empty<IMenuCursor>();
            // The enterable, enablable and scroll view may be null; each use checks for null
            // first.
            m_Enterable = enterable;
            m_Enablable = enablable;
            m_ScrollView = scrollView;

            // The subscriptions end with the items, whose streams belong to their own objects.
            for (var i = 0; i < m_MenuItems.Count; i++)
            {
                if (m_MenuItems[i] is IMenuItemPointerInput pointerInput)
                {
                    // Each handler captures its own copy; capturing i would give every handler the
                    // value after the loop, which equals Count.
                    var index = i;
                    pointerInput.Focused.Subscribe(_ => m_ItemFocused.OnNext(index));
                    pointerInput.Clicked.Subscribe(_ => m_ItemClicked.OnNext(index));
                }
            }
        }

        public void ChangeFocus(int index)
        {
            // Example: with item 2 focused, ChangeFocus(0) clears only item 2 and then sets item
            // 0; index must be a valid item index.
            if (m_FocusingIndex >= 0)
            {
                m_MenuItems[m_FocusingIndex].SetFocusing(false);
            }
            else
            {
                foreach (var item in m_MenuItems)
                {
                    item.SetFocusing(false);
                }
            }

            m_FocusingIndex = index;
            var menuItem = m_MenuItems[index];
            menuItem.SetFocusing(true);

            var args = menuItem.ExposeArgs();
            foreach (var cursor in m_Cursors)
            {
                cursor.ReceiveArgs(args);
            }

            m_ScrollView?.ScrollTo(menuItem.CursorMoveAnchor);
        }

        public UniTask Enter(bool isInitialEnabled, CancellationToken cancellationToken = default)
        {
            SetEnabled(isInitialEnabled);

            var enters = new List<UniTask>();
            if (m_Enterable != null) enters.Add(m_Enterable.Enter(cancellationToken));
            foreach (var cursor in m_Cursors)
            {
                enters.Add(cursor.Enter(cancellationToken));
            }

            // With no enterable and no cursors, this waits on an empty list and completes at once.
            return UniTask.WhenAll(enters);
        }

        public UniTask Exit(CancellationToken cancellationToken = default)
        {
            var exits = new List<UniTask>();
            if (m_Enterable != null) exits.Add(m_Enterable.Exit(cancellationToken));
            foreach (var cursor in m_Cursors)
            {
                exits.Add(cursor.Exit(cancellationToken));
            }

            return UniTask.WhenAll(exits);
        }

        public void SetEnabled(bool isEnabled)
        {
            m_Enablable?.SetEnabled(isEnabled);
        }
    }
}

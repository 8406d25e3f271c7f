/*
 * Checks the older menu types. MenuPresenterComponent sits on its view object.
 * MenuPresenterNonObject is subclassed to instantiate its view from a prefab on Enter. MenuHubBase
 * is subclassed to open sub-menus by id. FillView builds the same three-item view for every case.
 * Listen records decided indices and cancels. Keys are sent through the fake input facilitator
 * registered in the constructor.
 */
using System.Collections.Generic;
using Fensalix.UI.Menu.Test;
using ObnoZo.Input;
using ObnoZo.UI.Menu;
using UniRx;
using UnityEngine;
using Xunit;
using static ObnoZo.Input.CommonKeyType;

namespace ObnoZo.Tests
{
    public sealed class OldMenuTests : SceneTest
    {
        readonly TestInputFacilitator m_Input = new();
        readonly List<int> m_Decided = new();
        int m_Cancelled;

        public OldMenuTests()
        {
            Register<IInputFacilitator>(m_Input);
        }

        /// <summary>
        /// A game's presenter that makes its view from a prefab and leaves it in the scene after Exit.
        /// </summary>
        sealed class OldMenu : MenuPresenterNonObject
        {
            readonly GameObject m_Prefab;
            public GameObject View { get; private set; }

            public OldMenu(GameObject prefab, Transform parent) : base(parent)
            {
                m_Prefab = prefab;
            }

            /// <summary>
            /// The made instance is kept in View so a check can read its parent after Enter.
            /// </summary>
            protected override GameObject InstantiateViewObject(Transform parent) => View = Object.Instantiate(m_Prefab, parent);
        }

        sealed class Hub : MenuHubBase
        {
            public GameObject Prefab;
            public List<string> Opened { get; } = new();

            /// <summary>
            /// Each opened id is recorded, and the hub and every sub-menu get an OldMenu from the
            /// same prefab.
            /// </summary>
            protected override IMenuPresenter CreateMenu(string menuId, Transform menuParent)
            {
                Opened.Add(menuId);
                return new OldMenu(Prefab, menuParent);
            }
        }

        /// <summary>
        /// An input component, three MenuItemView_Old targets 40 apart downward, a cursor and the view.
        /// </summary>
        static GameObject FillView(GameObject view)
        {
            // The targets sit at y 0, -40 and -80. The view object itself is not activated here,
            // so callers activate it or use it as a prefab.
            view.AddComponent<LevelInputtable>();
            var targets = new GameObject[3];
            for (var i = 0; i < 3; i++)
            {
                targets[i] = Host.Build("Item" + i, view.transform);
                targets[i].transform.localPosition = new Vector3(0, -40 * i, 0);
                targets[i].AddComponent<MenuItemView_Old>();
                targets[i].SetActive(true);
            }
            Make<UIMoveCursor>("Cursor", view.transform);
            Host.Set(view.AddComponent<EmbeddedMenuView_Old>(), "m_FocusTargets", targets);
            return view;
        }

        T Listen<T>(T presenter) where T : IMenuPresenter
        {
            presenter.Decided.Subscribe(m_Decided.Add);
            presenter.Cancelled.Subscribe(_ => m_Cancelled++);
            return presenter;
        }

        [Fact]
        public void MenuPresenterComponentFocusesDecidesCancelsAndExits()
        {
            var root = FillView(Host.Build("OldMenu"));
            var gate = root.AddComponent<GateEnterable>();
            var presenter = root.AddComponent<MenuPresenterComponent>();
            root.SetActive(true);
            Listen(presenter);
            var others = 0;
            // The handler counts each key the view does not handle and returns true; only the
            // Count key takes this path.
            root.GetComponent<EmbeddedMenuView_Old>().ProcessOtherKeyInput = input => ++others > 0;

            presenter.Enter(0);
            // Keys come while the view's enter runs, before anything has focus.
            m_Input.Send(ArrowDown);
            m_Input.Send(Decide);
            Assert.Equal(-1, presenter.FocusingIndex.Value);
            presenter.Focus(0);
            // Up from 0 wraps to 2, and the cursor moves to that target's position, (0,-80,0).
            m_Input.Send(ArrowUp);
            Assert.Equal(2, presenter.FocusingIndex.Value);
            Assert.Equal(new Vector3(0, -80, 0), root.GetComponentInChildren<UIMoveCursor>().transform.position);
            m_Input.Send(Decide);
            m_Input.Send(CommonKeyType.Cancel);
            m_Input.Send(Count);

            Assert.Equal(new[] { 2 }, m_Decided);
            Assert.Equal(1, m_Cancelled);
            Assert.Equal(1, others);
            // Disabling removes the input handlers, and Exit removes them again after re-enabling;
            // the gate counts one exit.
            presenter.SetEnabled(false);
            Assert.Empty(m_Input.Inputtables);
            presenter.SetEnabled(true);
            presenter.Exit();
            Assert.Empty(m_Input.Inputtables);
            Assert.Equal(1, gate.Exits);
        }

        [Fact]
        public void MenuPresenterNonObjectMakesItsViewOnEnterAndLetsItGoOnExit()
        {
            var parent = Host.Build("Parent");
            parent.SetActive(true);
            var menu = Listen(new OldMenu(FillView(Host.Prefab("OldMenu")), parent.transform));

            // Entering instantiates the prefab under the parent and starts focus at 1, so Down
            // reaches 2.
            menu.Enter(1);
            Assert.Same(parent.transform, menu.View.transform.parent);
            Assert.Equal(1, menu.FocusingIndex.Value);
            m_Input.Send(ArrowDown);
            Assert.Equal(2, menu.FocusingIndex.Value);
            m_Input.Send(Decide);
            m_Input.Send(CommonKeyType.Cancel);
            // Exit leaves View in the scene, but the Decide sent after it is not recorded:
            // m_Decided holds only 2.
            menu.Exit();
            // The view, still in the scene, is no longer heard.
            m_Input.Send(Decide);

            Assert.Equal(new[] { 2 }, m_Decided);
            Assert.Equal(1, m_Cancelled);
            Assert.Empty(m_Input.Inputtables);
        }

        [Fact]
        public void HubOpensSubMenusAndExitsWhenCancelled()
        {
            var gameObject = Host.Build("Hub");
            gameObject.AddComponent<LevelInputtable>();
            var hub = gameObject.AddComponent<Hub>();
            hub.Prefab = FillView(Host.Prefab("OldMenu"));
            Host.Set(hub, "m_MenuParent", gameObject.transform);
            Host.Set(hub, "m_HubMenuId", "hub");
            Host.Set(hub, "m_SubMenuIds", new[] { "a", "b", "c" });
            gameObject.SetActive(true);
            var exits = new List<string>();
            hub.ExitStarted.Subscribe(_ => exits.Add("started"));
            hub.ExitFinished.Subscribe(_ => exits.Add("finished"));

            // Down moves focus to 1, and Decide opens the sub-menu at that index, "b". After a
            // step, Cancel returns to the hub, which is opened again as "hub".
            hub.Enter();
            m_Input.Send(ArrowDown);
            m_Input.Send(Decide);
            Host.Step();
            m_Input.Send(CommonKeyType.Cancel);
            Host.Step();
            Assert.Equal(new[] { "hub", "b", "hub" }, hub.Opened);
            Assert.Empty(exits);

            // Cancel in the hub runs the exit, which emits ExitStarted then ExitFinished. The hub
            // component is then destroyed, which Unity's overloaded == reports as null.
            m_Input.Send(CommonKeyType.Cancel);
            Host.Step();
            Assert.Equal(new[] { "started", "finished" }, exits);
            Assert.True(hub == null);
        }
    }
}

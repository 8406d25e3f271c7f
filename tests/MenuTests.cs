/*
 * Checks the menu presenter made by MenuPresenterFactory over a list view built from a
 * ListMenuSink, over a DeferredMenuView filled by Enter's args, and over bare node structures. The
 * constructor registers fake input and sound services. Keys are sent with m_Input.Send. Present
 * subscribes to each presenter's Decided and Cancelled streams into m_Decided and m_Cancelled. The
 * checks read the focus index, colours, cursor position and the names of sounds played. They also
 * check that input handlers disappear from m_Input.Inputtables on disable, exit or dispose.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Fensalix.UI.Menu.Test;
using ObnoZo.Input;
using ObnoZo.Sound;
using ObnoZo.Sts;
using ObnoZo.UI;
using ObnoZo.UI.Menu;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ObnoZo.Input.CommonKeyType;

namespace ObnoZo.Tests
{
    /// <summary>
    /// An enter that is still running; exits are counted.
    /// </summary>
    public sealed class GateEnterable : MonoBehaviour, IEnterable
    {
        public int Exits { get; private set; }
        /// <summary>
        /// The returned task comes from a completion source that is never completed, so the view's
        /// enter stays pending and keys sent meanwhile can be checked to be ignored.
        /// </summary>
        public UniTask Enter(CancellationToken cancellationToken = default) => new UniTaskCompletionSource().Task;

        /// <summary>
        /// Exit completes at once and is counted, so a check can confirm the presenter's Exit
        /// reached the view exactly once.
        /// </summary>
        public UniTask Exit(CancellationToken cancellationToken = default)
        {
            Exits++;
            return UniTask.CompletedTask;
        }
    }

    public sealed class MenuTests : SceneTest
    {
        /// <summary>
        /// Red is both the enabled-and-focused colour of each item's text and the enabled colour of
        /// the menu's Image, so the checks read focus and enabled state from colours.
        /// </summary>
        static readonly Color Red = new(1, 0, 0, 1);
        readonly TestInputFacilitator m_Input = new();
        readonly TestSoundPlayer m_Sound = new();
        readonly List<int> m_Decided = new();
        int m_Cancelled;

        /// <summary>
        /// xUnit makes a new instance for each test method, so every test starts with fresh fakes,
        /// an empty decided list and a zero cancel count.
        /// </summary>
        public MenuTests()
        {
            Register<IInputFacilitator>(m_Input);
            Register<IMenuSoundPlayer>(m_Sound);
        }

        /// <summary>
        /// NodeView only supplies navigation nodes; its Enter completes at once, so a presenter
        /// over it takes input immediately.
        /// </summary>
        sealed class NodeView : IMenuView
        {
            public IReadOnlyList<IMenuItemNode> Nodes { get; init; }
            public void ChangeFocus(int index) { }
            public UniTask Enter(bool isInitialEnabled, CancellationToken cancellationToken = default) => UniTask.CompletedTask;
            public UniTask Exit(CancellationToken cancellationToken = default) => UniTask.CompletedTask;
            public void SetEnabled(bool isEnabled) { }
        }

        /// <summary>
        /// A menu object whose ListMenuSink makes MenuItemViews 40 apart downward, with a cursor under it.
        /// </summary>
        static ListMenuSink BuildMenu()
        {
            var prefab = Host.Prefab("Item");
            prefab.AddComponent<Text>();
            // The TextSink's id "Label" matches the key used by Labels, so each made item shows
            // one of the label values.
            Host.Set(prefab.AddComponent<TextSink>(), "m_Id", "Label");
            Host.Set(prefab.AddComponent<ColorFocusAndEnableComponent>(), "m_EnabledAndFocusingColor", Red);
            prefab.AddComponent<MenuItemView>();

            var menu = Host.Build("Menu");
            var sink = Host.Set(menu.AddComponent<ListMenuSink>(), "m_MenuItemPrefab", prefab);
            // With an offset of (0,-40), items land at y 0, -40 and -80; the checks later expect
            // the cursor at (0,-80,0) for index 2.
            Host.Set(sink, "m_MenuItemOffset", new Vector2(0, -40));
            Make<UIMoveCursor>("Cursor", menu.transform);
            return sink;
        }

        static Dictionary<string, object> Labels() => MenuArgsFactory.CreateListMenuArgs("Label", "A", "B", "C");

        IMenuPresenter Present(IMenuView view, ISink sink = null, IMenuPointerInput pointer = null, MenuConfig config = null)
        {
            // Decided pushes the decided index into m_Decided; each Cancelled event adds one to
            // m_Cancelled.
            var presenter = MenuPresenterFactory.CreateMenuPresenter(1, 0, view, sink, pointer, config);
            presenter.Decided.Subscribe(m_Decided.Add);
            presenter.Cancelled.Subscribe(_ => m_Cancelled++);
            return presenter;
        }

        [Fact]
        public void ListMenuMovesFocusDecidesCancelsAndTakesThePointer()
        {
            var sink = BuildMenu();
            var gate = sink.gameObject.AddComponent<GateEnterable>();
            Host.Set(sink.gameObject.AddComponent<ColorEnablableComponent>(), "m_EnabledColor", Red);
            sink.gameObject.AddComponent<Image>();
            var enablable = sink.gameObject.AddComponent<CascadeEnablable>();
            sink.gameObject.SetActive(true);
            sink.ReceiveArgs(Labels());
            var items = MenuViewUtil.GetMenuItems(sink);
            var objects = new List<GameObject>();
            foreach (var item in items) objects.Add(((Component)item).gameObject);
            var cursor = sink.GetComponentInChildren<UIMoveCursor>();
            Assert.Equal("B", objects[1].GetComponent<Text>().text);

            // The view is passed as the pointer input too, so pointer enter and click on item
            // objects reach the presenter.
            var view = MenuViewFactory.CreateMenuView(items, MenuViewUtil.GetCursors(sink), gate, enablable);
            var presenter = Present(view, null, view);
            presenter.Enter(0);
            // The menu's Image turns red as soon as Enter is called, even though the gate keeps
            // the view's enter pending.
            Assert.Equal(Red, sink.GetComponent<Image>().color);
            // Keys come while the view's Enter runs, before anything has focus.
            m_Input.Send(ArrowDown);
            m_Input.Send(Decide);
            // Focus stays -1, and the Decide sent during the pending enter is never recorded:
            // m_Decided later holds only 0 and 1.
            Assert.Equal(-1, presenter.FocusingIndex.Value);
            presenter.Focus(0);
            Assert.Equal(Red, objects[0].GetComponent<Text>().color);

            // ArrowUp from index 0 wraps to the last item, 2. The cursor and the red text colour
            // move with it.
            m_Input.Send(ArrowUp);
            Assert.Equal(2, presenter.FocusingIndex.Value);
            Assert.Equal(objects[2].transform.position, cursor.transform.position);
            Assert.NotEqual(Red, objects[0].GetComponent<Text>().color);
            Assert.Equal(Red, objects[2].GetComponent<Text>().color);
            // ArrowDown from index 2 wraps back to 0.
            m_Input.Send(ArrowDown);
            Assert.Equal(0, presenter.FocusingIndex.Value);
            m_Input.Send(Decide);
            m_Input.Send(CommonKeyType.Cancel);
            Host.PointerEnter(objects[1]);
            Assert.Equal(1, presenter.FocusingIndex.Value);
            Host.Click(objects[1]);
            Assert.Equal(new[] { 0, 1 }, m_Decided);
            Assert.Equal(1, m_Cancelled);
            // Traced sounds: enter from Enter, cursor for each arrow, decide, cancel, and decide
            // for the click. Pointer enter, Focus(0) and the keys sent during the pending enter
            // add nothing.
            Assert.Equal(new[] { "enter", "cursor", "cursor", "decide", "cancel", "decide" }, m_Sound.Played);

            // Disabling removes the input handlers and the enabled colour, and the pointer events
            // on item 2 are ignored.
            presenter.SetEnabled(false);
            Assert.Empty(m_Input.Inputtables);
            Assert.NotEqual(Red, sink.GetComponent<Image>().color);
            Host.PointerEnter(objects[2]);
            Host.Click(objects[2]);
            presenter.SetEnabled(true);
            presenter.Exit();
            Assert.Empty(m_Input.Inputtables);
            Host.PointerEnter(objects[2]);
            Host.Click(objects[2]);
            // After Exit the pointer is ignored too: focus stays at 1 and m_Decided is unchanged.
            Assert.Equal(1, presenter.FocusingIndex.Value);
            Assert.Equal(new[] { 0, 1 }, m_Decided);
            Assert.Equal(1, gate.Exits);
        }

        [Fact]
        public void DeferredMenuViewIsFilledByTheArgsOfEnterAndWrapsInAGrid()
        {
            var sink = BuildMenu();
            var view = sink.gameObject.AddComponent<DeferredMenuView>();
            sink.gameObject.AddComponent<CascadeEnablable>();
            sink.gameObject.SetActive(true);

            var presenter = Present(view, sink);
            // Enter with args fills the deferred view and starts focus at 1; ArrowDown moves to 2,
            // whose cursor position is 2 × -40 = -80.
            presenter.Enter(1, args: Labels());
            m_Input.Send(ArrowDown);
            m_Input.Send(Decide);

            Assert.Equal(new[] { 2 }, m_Decided);
            var cursor = sink.GetComponentInChildren<UIMoveCursor>();
            Assert.Equal(new Vector3(0, -80, 0), cursor.transform.position);

            // Entered again over six items laid out two to a row, 120 apart and rows 50 apart.
            presenter.Exit();
            sink.ReceiveArgs(MenuArgsFactory.CreateListMenuArgs("Label", "D", "E", "F"));
            var items = MenuViewUtil.GetMenuItems(sink);
            // Item i goes to column i % 2 and row i / 2; for example item 3 sits at (120,-50).
            for (var i = 0; i < items.Count; i++) ((Component)items[i]).transform.localPosition = new Vector3(120 * (i % 2), -50 * (i / 2), 0);
            presenter.Enter(3);
            Assert.NotEqual(Red, ((Component)items[2]).GetComponent<Text>().color);
            Assert.Equal(Red, ((Component)items[3]).GetComponent<Text>().color);
            // Right from item 3 in the right column wraps to item 2 at the left of the same row.
            m_Input.Send(ArrowRight);
            Assert.Equal(2, presenter.FocusingIndex.Value);
            // Down from item 2 goes to item 4 at (0,-100); down again wraps to item 0 at the top
            // of that column.
            m_Input.Send(ArrowDown);
            m_Input.Send(ArrowDown);
            Assert.Equal(0, presenter.FocusingIndex.Value);
        }

        [Fact]
        public void StructuresNavigateByTheirAnchors()
        {
            // A vertical structure of three with item 1 disabled and looping forbidden: Down from
            // 0 skips to 2, then is blocked at 2.
            var vertical = Present(new NodeView { Nodes = MenuStructureFactory.CreateVerticalStructure(3, new[] { true, false, true }) },
                config: new MenuConfig { IsCursorLoopForbidden = true });
            vertical.Enter(0);
            m_Input.Send(ArrowDown);
            Assert.Equal(2, vertical.FocusingIndex.Value);
            m_Input.Send(ArrowDown);
            Assert.Equal(2, vertical.FocusingIndex.Value);
            // Focus can be put on the disabled item, but Decide there records nothing.
            vertical.Focus(1);
            m_Input.Send(Decide);
            Assert.Empty(m_Decided);
            vertical.Dispose();
            Assert.Empty(m_Input.Inputtables);

            // The horizontal presenter never decides or cancels and plays no enter sound.
            var horizontal = Present(new NodeView { Nodes = MenuStructureFactory.CreateHorizontalStructure(3) },
                config: new MenuConfig { IsNeverDecide = true, IsNeverCancel = true, IsPlayEnterSe = false });
            horizontal.Enter(0);
            // Right moves 0 to 1. Down does nothing on a horizontal structure. Left twice goes 1,
            // 0, then wraps to 2.
            m_Input.Send(ArrowRight);
            m_Input.Send(ArrowDown);
            Assert.Equal(1, horizontal.FocusingIndex.Value);
            m_Input.Send(ArrowLeft);
            m_Input.Send(ArrowLeft);
            Assert.Equal(2, horizontal.FocusingIndex.Value);
            m_Input.Send(Decide);
            m_Input.Send(CommonKeyType.Cancel);

            Assert.Empty(m_Decided);
            Assert.Equal(0, m_Cancelled);
            // m_Sound is shared by both presenters. The vertical one gave enter, cursor (0 to 2)
            // and denied (blocked at 2). The horizontal one gave three cursors for Right, Left and
            // Left.
            Assert.Equal(new[] { "enter", "cursor", "denied", "cursor", "cursor", "cursor" }, m_Sound.Played);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Fensalix.UI.Menu.Test;
using ObnoZo.Input;
using ObnoZo.Sts;
using ObnoZo.UI.Menu;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Example
{
    /// <summary>
    /// The game's input dispatcher: hands this frame's keys to the registered inputtables, from
    /// the highest UI level down, until one of them takes the input.
    /// </summary>
    sealed class KeyInputFacilitator : MonoBehaviour, IInputFacilitator, IDeviceInput
    {
        readonly List<IInputtable> m_Inputtables = new();
        readonly HashSet<int> m_TriggeredKeys = new();

        public void Register(IInputtable inputtable) => m_Inputtables.Add(inputtable);
        public void Unregister(IInputtable inputtable) => m_Inputtables.Remove(inputtable);
        public void Press(CommonKeyType key) => m_TriggeredKeys.Add((int)key);

        void Update()
        {
            foreach (var inputtable in m_Inputtables.OrderByDescending(inputtable => inputtable.UiLevel).ToArray())
            {
                if (inputtable.Input(this, UnityEngine.Time.deltaTime, UnityEngine.Time.deltaTime))
                {
                    break;
                }
            }
            m_TriggeredKeys.Clear();
        }

        public DeviceInputType InputType => DeviceInputType.Keyboard;
        public bool IsKeyTriggered(int keyType) => m_TriggeredKeys.Contains(keyType);
        public bool IsKeyPressing(int keyType) => m_TriggeredKeys.Contains(keyType);
        public Vector2 GetRightStickVector() => Vector2.zero;
        public Vector2 GetLeftStickVector() => Vector2.zero;
        public float GetMouseWheel() => 0f;
    }

    /// <summary>
    /// Hosts a vertical menu of the framework's own classes and drives it with one key a line from
    /// standard input: up, down, left, right, decide, cancel. A frame runs after each line.
    /// </summary>
    static class Program
    {
        static readonly Dictionary<string, CommonKeyType> s_Keys = new()
        {
            ["up"] = CommonKeyType.ArrowUp,
            ["down"] = CommonKeyType.ArrowDown,
            ["left"] = CommonKeyType.ArrowLeft,
            ["right"] = CommonKeyType.ArrowRight,
            ["decide"] = CommonKeyType.Decide,
            ["cancel"] = CommonKeyType.Cancel,
        };

        static void Main()
        {
            var facilitator = new GameObject("Input").AddComponent<KeyInputFacilitator>();
            ServiceLocator.Register<IInputFacilitator>(facilitator);

            // The item prefab: a MenuItemView whose TextSink shows the entry's "Label".
            var itemPrefab = Host.Prefab("MenuItem", true);
            itemPrefab.AddComponent<Text>();
            itemPrefab.AddComponent<MenuItemView>();
            Host.Set(itemPrefab.AddComponent<TextSink>(), "m_Id", "Label");

            // The scene: a list that spawns the items 40 units apart, and a cursor, built inactive
            // and then activated as scene loading does.
            var menu = Host.Build("Menu", null, true);
            var list = menu.AddComponent<ListMenuSink>();
            Host.Set(list, "m_MenuItemPrefab", itemPrefab);
            Host.Set(list, "m_MenuItemOffset", new Vector2(0f, -40f));
            Host.Build("Cursor", menu.transform, true).AddComponent<UIMoveCursor>().gameObject.SetActive(true);
            menu.SetActive(true);
            list.ReceiveArgs(MenuArgsFactory.CreateListMenuArgs("Label", "New Game", "Continue", "Options", "Quit"));

            var items = MenuViewUtil.GetMenuItems(list);
            var view = MenuViewFactory.CreateMenuView(items, MenuViewUtil.GetCursors(list));
            var presenter = MenuPresenterFactory.CreateMenuPresenter(0, 0, view, null, view);
            var isCancelled = false;
            presenter.FocusingIndex.Where(index => index >= 0)
                .Subscribe(index => Console.WriteLine($"focus: {((Component)items[index]).GetComponent<Text>().text}"));
            presenter.Decided.Subscribe(index => Console.WriteLine($"decided: {index}"));
            presenter.Cancelled.Subscribe(_ =>
            {
                Console.WriteLine("cancelled");
                isCancelled = true;
            });
            presenter.Enter(0).Forget();
            Host.Step();

            string line;
            while (!isCancelled && (line = Console.ReadLine()) != null)
            {
                if (s_Keys.TryGetValue(line.Trim().ToLowerInvariant(), out var key))
                {
                    facilitator.Press(key);
                }
                Host.Step();
            }
            presenter.Dispose();
        }
    }
}

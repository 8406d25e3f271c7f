/*
 * Checks the key help list: each entry shows a message and one image per bound key, redraws when
 * the binding changes, greys out disabled entries, and lays entries out vertically or horizontally
 * with sizes taken from the text and key views. The fake binding and message manager are
 * registered in the constructor, before any view wakes. Text is measured at half an em a character
 * and 1.2 em a line, so font size 20 gives 10 per character and 24 per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObnoZo.Input;
using ObnoZo.Message;
using ObnoZo.UI.KeyHelp;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class KeyHelpTests : SceneTest
    {
        sealed class KeyBind : IKeyBind
        {
            public readonly Subject<Unit> Changed = new();
            /// <summary>
            /// Key type 0 is bound to A and 1 to B; an unbound key type throws from the dictionary
            /// indexer.
            /// </summary>
            public Dictionary<int, KeyBindCode> Codes = new() { [0] = KeyBindCode.A, [1] = KeyBindCode.B };
            public DeviceInputType InputType { get; set; }
            public KeyBindCode GetKeyBind(int keyType) => Codes[keyType];
            public IObservable<Unit> KeyBindChanged => Changed;
        }

        sealed class KeyBindView : KeyBindViewBase
        {
            protected override IKeyBindViewModel DefaultViewModel => KeyHelpViewModelFactory.CreateKeyBind(0);
        }

        readonly Sprite[] m_Sprites = Enumerable.Range(0, 100).Select(i => Host.Asset<Sprite>(i.ToString())).ToArray();
        readonly KeyBind m_KeyBind;

        public KeyHelpTests()
        {
            Register<IMessageManager>(new TestMessageManager());
            // Register hands back the registered object, cast back so tests can rebind keys and
            // fire Changed.
            m_KeyBind = (KeyBind)Register<IKeyBind>(new KeyBind());
        }

        static T Part<T>(GameObject parent, string name) where T : Component
        {
            var gameObject = new GameObject(name, typeof(RectTransform));
            gameObject.transform.SetParent(parent.transform, false);
            return gameObject.AddComponent<T>();
        }

        /// <summary>A list whose help view prefab holds a text of font size 20 and a key view prefab 32 wide.</summary>
        KeyHelpListView MakeList(KeyHelpListView.Direction direction)
        {
            var holder = Make<KeyImageHolder>(null, null, false, ("m_SpriteList", m_Sprites));
            var key = Host.Prefab("Key", true);
            ((RectTransform)key.transform).sizeDelta = new Vector2(32, 32);
            var keyView = key.AddComponent<KeyBindView>();
            Host.Set(keyView, "m_RectTransform", key.transform);
            Host.Set(keyView, "m_KeyImageHolder", holder);
            Host.Set(keyView, "m_Image", Part<Image>(key, "Image"));
            var help = Host.Prefab("Help", true);
            var text = Part<TextMeshProUGUI>(help, "Text");
            text.fontSize = 20;
            Host.Set(help.AddComponent<KeyHelpView>(), "m_Text", text);
            Host.Set(help.GetComponent<KeyHelpView>(), "m_KeyBindViewPrefab", key);
            return Make<KeyHelpListView>(null, null, true, ("m_Direction", direction), ("m_HelpViewPrefab", help));
        }

        static KeyHelpView View(KeyHelpListView list, int index) => list.transform.GetChild(index).GetComponent<KeyHelpView>();

        /// <summary>
        /// Child 0 of a help view is its text, so key views start at child 1, each with its image
        /// as child 0.
        /// </summary>
        static Image KeyImage(KeyHelpView view, int index) => view.transform.GetChild(1 + index).GetChild(0).GetComponent<Image>();

        [Fact]
        public void KeyHelpListShowsMessagesAndBoundKeyImagesAndLaysOutVertically()
        {
            var list = MakeList(KeyHelpListView.Direction.Vertical);
            list.ShowKeyHelpListParams(KeyHelpViewModelFactory.Create("Decide", 0, 1), KeyHelpViewModelFactory.CreateDisabled("Back", 1));

            var decide = View(list, 0);
            // The test message manager renders a message as its key plus ":Japanese".
            Assert.Equal("Decide:Japanese", decide.GetComponentInChildren<TextMeshProUGUI>().text);
            Assert.Same(m_Sprites[0], KeyImage(decide, 0).sprite);
            Assert.Same(m_Sprites[1], KeyImage(decide, 1).sprite);
            Assert.Equal(Color.white, KeyImage(decide, 0).color);
            // Two 32-wide keys with 4 between, 16 more spacing, and 15 characters at 20 × 0.5 = 10
            // each: 32 + 4 + 32 + 16 + 150 = 234.
            Assert.Equal(32 + 4 + 32 + 16 + 15 * 10, decide.Width, 3);
            var back = View(list, 1);
            Assert.Equal(Color.gray, back.GetComponentInChildren<TextMeshProUGUI>().color);
            Assert.Equal(Color.gray, KeyImage(back, 0).color);
            // Entries stack downward with their pivots at their centres: 24 for the first line, 48
            // spacing, and half the second's 24 = 12, giving -84.
            Assert.Equal(-(24 + 48 + 12), back.RectTransform.anchoredPosition.y, 3);
            // The list's height is two 24-high entries and one 48 gap, 96.
            Assert.Equal(2 * 24 + 48, ((RectTransform)list.transform).sizeDelta.y, 3);

            // A rebinding redraws the images for the input type; unused views are hidden.
            m_KeyBind.InputType = DeviceInputType.XInput;
            m_KeyBind.Codes = new() { [0] = KeyBindCode.PadSouth, [1] = KeyBindCode.PadNorth };
            m_KeyBind.Changed.OnNext(Unit.Default);
            // Under XInput, PadSouth is drawn with sprite 65, where A used sprite 0.
            Assert.Same(m_Sprites[65], KeyImage(decide, 0).sprite);
            list.ShowKeyHelpListParams(KeyHelpViewModelFactory.Create("Decide", 0));
            // Showing fewer entries hides the unused view and the unused key view rather than
            // destroying them.
            Assert.False(back.gameObject.activeSelf);
            Assert.False(KeyImage(decide, 1).transform.parent.gameObject.activeSelf);

            var sink = KeyImage(decide, 0).transform.parent.gameObject.AddComponent<KeyBindViewModelSink>();
            Host.Set(sink, "m_Id", "key");
            sink.ReceiveArgs(new Dictionary<string, object> { ["key"] = KeyHelpViewModelFactory.CreateKeyBind(1) });
            // The sink replaces the key view's model with the arg under its id; key type 1, bound
            // to PadNorth, shows sprite 64.
            Assert.Same(m_Sprites[64], KeyImage(decide, 0).sprite);
        }

        [Fact]
        public void KeyHelpListLaysOutHorizontally()
        {
            var list = MakeList(KeyHelpListView.Direction.Horizontal);
            list.ShowKeyHelpListParams(KeyHelpViewModelFactory.Create("Ok", 0), KeyHelpViewModelFactory.Create("Back", 1));

            // One key each, so no 4 gap: "Ok:Japanese" has 11 characters and "Back:Japanese" 13,
            // giving widths 158 and 178.
            var first = 32 + 16 + 11 * 10f;
            var second = 32 + 16 + 13 * 10f;
            Assert.Equal(first / 2, View(list, 0).RectTransform.anchoredPosition.x, 3);
            // With centre pivots the first entry sits at half its width, 79, and the second after
            // it and a 48 gap, at 158 + 48 + 89 = 295.
            Assert.Equal(first + 48 + second / 2, View(list, 1).RectTransform.anchoredPosition.x, 3);
            // The list spans both widths and the gap, 384, and one line's height, 24.
            Assert.True(((RectTransform)list.transform).sizeDelta == new Vector2(first + 48 + second, 24));
        }
    }
}

/*
 * Checks sinks, which take a dictionary of args, pick the entry whose key is their id, and push
 * its value to view components on the same object. CascadeSink routes args down the hierarchy.
 * GetArg and TryGetArg filter values by type. Observer sinks subscribe to streams. Enablables pass
 * SetEnabled on to their parts. The Sink helper adds the view components first, sets the id, and
 * only then activates the object.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using ObnoZo.Asset;
using ObnoZo.Graphics;
using ObnoZo.Sts;
using ObnoZo.UI;
using ObnoZo.UI.Menu;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class SinkTests : SceneTest
    {
        sealed class ViewModel : IViewModel
        {
            /// <summary>
            /// ExposeArgs returns these args, which ViewModelSink passes to the sinks below it, as
            /// innerText shows.
            /// </summary>
            public Dictionary<string, object> Args = new();
            public IReadOnlyDictionary<string, object> ExposeArgs() => Args;
        }

        /// <summary>A child holding the sink under the id, with the view components added before it wakes.</summary>
        static GameObject Sink<T>(Component parent, string id, params System.Type[] views) where T : Component
        {
            var gameObject = Host.Build(id, parent.transform, true);
            foreach (var view in views)
            {
                gameObject.AddComponent(view);
            }
            // The id is used both as the object name and as the sink's m_Id key.
            Host.Set(gameObject.AddComponent<T>(), "m_Id", id);
            gameObject.SetActive(true);
            return gameObject;
        }

        /// <summary>
        /// A plain child with no sink, showing that args pass through objects that hold none.
        /// </summary>
        static Transform Node(Transform parent)
        {
            var gameObject = Host.Build("node", parent);
            gameObject.SetActive(true);
            return gameObject.transform;
        }

        static Dictionary<string, object> Args(params (string Key, object Value)[] pairs)
        {
            var args = new Dictionary<string, object>();
            foreach (var (key, value) in pairs)
            {
                args[key] = value;
            }
            return args;
        }

        [Fact]
        public void CascadeSinkHandsArgsToEachSinkTypeDepthFirst()
        {
            // Register returns the registered object, which is cast back to reach the loader's
            // Pending list.
            var loader = Register<IAssetLoader>(new TestAssetLoader()) as TestAssetLoader;
            var sprite = Host.Asset<Sprite>("s");
            // The resource under "icon" is what the address sink's load resolves to.
            Host.PutResource("icon", sprite);
            var root = Make<CascadeSink>();
            var text = Sink<TextSink>(root, "t", typeof(Text));
            // This sink repeats id "t" under the first text sink; with swallowing on it receives
            // nothing, so its text stays empty.
            var swallowed = Sink<TextSink>(text.transform, "t", typeof(Text));
            var plain = Node(root.transform);
            var fill = Sink<FloatSink>(plain, "f", typeof(Image), typeof(FloatToImageFillAdapter));
            var color = Sink<IntegerSink>(plain, "i", typeof(Image), typeof(ColorSwitcherIntegerView));
            Host.Set(color.GetComponent<ColorSwitcherIntegerView>(), "m_Colors", new[] { Color.white, Color.gray });
            var active = Sink<BooleanSink>(plain, "b", typeof(ObjectActiveBooleanView));
            var address = Sink<AddressSink>(plain, "a", typeof(Image), typeof(SpriteAddressView));
            var image = Sink<SpriteSink>(plain, "s");
            var inner = Sink<ViewModelSink>(plain, "vm");
            var innerText = Sink<TextSink>(inner.transform, "t", typeof(Text));

            root.ReceiveArgs(Args(("t", "hello"), ("f", 0.25f), ("i", 1), ("b", false), ("a", "icon"), ("s", sprite),
                ("vm", new ViewModel { Args = Args(("t", "inner")) })));
            // The address sink's load waits on the loader's first pending gate; completing it lets
            // the sprite arrive before the checks.
            loader.Pending[0].Gate.TrySetResult();

            Assert.Equal("hello", text.GetComponent<Text>().text);
            Assert.Equal("", swallowed.GetComponent<Text>().text);
            Assert.Equal(0.25f, fill.GetComponent<Image>().fillAmount);
            // Integer 1 selects m_Colors[1], gray.
            Assert.Equal(Color.gray, color.GetComponent<Image>().color);
            Assert.False(active.activeSelf);
            Assert.Same(sprite, address.GetComponent<Image>().sprite);
            Assert.Same(sprite, image.GetComponent<Image>().sprite);
            Assert.Equal("inner", innerText.GetComponent<Text>().text);

            // Values of another type are ignored; without swallowing the args reach the grandchild.
            root.ReceiveArgs(Args(("t", 5), ("i", "x")));
            Assert.Equal("hello", text.GetComponent<Text>().text);
            Assert.Equal(Color.gray, color.GetComponent<Image>().color);
            // With swallowing off, the grandchild with the same id also receives "t".
            Host.Set(root, "m_AllowsToSwallow", false);
            root.ReceiveArgs(Args(("t", "deep")));
            Assert.Equal("deep", swallowed.GetComponent<Text>().text);
        }

        [Fact]
        public void GetArgAndTryGetArgGiveOnlyAValueOfTheAskedType()
        {
            // Both methods succeed only when the key exists and its value has the asked type; a
            // wrong type, a null value or a missing key all give false.
            IReadOnlyDictionary<string, object> args = Args(("n", 3), ("none", null));
            Assert.True(args.GetArg("n", out int n) && n == 3);
            Assert.True(args.TryGetArg("n", out int m) && m == 3);
            Assert.False(args.GetArg("n", out string _) || args.GetArg("none", out string _) || args.GetArg("x", out int _));
            Assert.False(args.TryGetArg("n", out string _) || args.TryGetArg("none", out string _) || args.TryGetArg("x", out int _));
        }

        [Fact]
        public void ObserverSinksShowEachNewValueAndSkipRepeats()
        {
            var root = Make<CascadeSink>();
            var text = Sink<TextObserverSink>(root, "t", typeof(Text)).GetComponent<Text>();
            var fill = Sink<FloatObserverSink>(root, "f", typeof(Image), typeof(FloatToImageFillAdapter)).GetComponent<Image>();
            var active = Sink<BooleanObserverSink>(root, "b", typeof(ObjectActiveBooleanView));
            var texts = new Subject<string>();
            // ReactiveProperty emits its current value on subscribe, so the fill shows 0.5 before
            // any change.
            var ratio = new ReactiveProperty<float>(0.5f);
            var shown = new Subject<bool>();

            root.ReceiveArgs(Args(("t", texts), ("f", ratio), ("b", shown)));
            Assert.Equal(0.5f, fill.fillAmount);
            ratio.Value = 0.75f;
            Assert.Equal(0.75f, fill.fillAmount);
            shown.OnNext(false);
            Assert.False(active.activeSelf);

            texts.OnNext("a");
            Assert.Equal("a", text.text);
            // The repeated "a" is skipped even after the text was edited by hand, so the sink
            // compares against the last value it received, not the displayed text.
            text.text = "edited";
            texts.OnNext("a");
            Assert.Equal("edited", text.text);
            texts.OnNext("b");
            Assert.Equal("b", text.text);
        }

        [Fact]
        public void EnablablesPassSetEnabledOnToTheirParts()
        {
            var cascade = Make<CascadeEnablable>();
            var nested = Make<Image>("nested", Make<Image>("child", cascade.transform).transform);
            foreach (var graphic in new[] { nested, cascade.transform.GetChild(0).GetComponent<Image>() })
            {
                // Both images get gray for disabled and white for enabled, so the colour shows
                // which SetEnabled reached them.
                var enablable = Host.Set(graphic.gameObject.AddComponent<ColorEnablableComponent>(), "m_DisabledColor", Color.gray);
                Host.Set(enablable, "m_EnabledColor", Color.white);
            }
            // The cascade reaches the child and the nested grandchild through the child.
            cascade.SetEnabled(false);
            Assert.Equal(Color.gray, nested.color);
            Assert.Equal(Color.gray, cascade.transform.GetChild(0).GetComponent<Image>().color);

            // The composite lists only the nested object, so enabling it turns only that image
            // white.
            var composite = Make<CompositeEnablable>(null, null, false, ("m_EnablableObjects", new[] { nested.gameObject }));
            composite.SetEnabled(true);
            Assert.Equal(Color.white, nested.color);

        }
    }
}

/*
 * Checks views that display values. ViewFactory must pick the component that can show text,
 * floats, integers, booleans or sprite addresses on an object. Further checks cover fill images
 * and their composite, a formatted float text with range handling, switchers chosen by index,
 * boolean enablers, and a sprite view that loads by address. The sprite view's loads are completed
 * by hand through TestAssetLoader's gates to control their order.
 */
using System.Linq;
using ObnoZo.Graphics;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class ViewTests : SceneTest
    {
        /// <summary>
        /// Builds an active Image with a FloatToImageFillAdapter whose fill is the value divided by
        /// max.
        /// </summary>
        static GameObject Fill(Transform parent = null, float max = 1f)
        {
            var gameObject = Host.Build("Fill", parent);
            gameObject.AddComponent<Image>();
            Host.Set(gameObject.AddComponent<FloatToImageFillAdapter>(), "m_Max", max);
            gameObject.SetActive(true);
            return gameObject;
        }

        [Fact]
        public void ViewFactoryFindsTmpBeforeTextAndEachKindOfView()
        {
            var both = new GameObject("Both");
            var text = both.AddComponent<Text>();
            var tmp = both.AddComponent<TextMeshProUGUI>();
            // With both text components present, the TextMeshPro one receives the text and the
            // legacy Text stays empty.
            ViewFactory.CreateTextView(both).SetText("a");
            Assert.Equal(("a", ""), (tmp.text, text.text));
            var plain = new GameObject("Plain").AddComponent<Text>();
            ViewFactory.CreateTextView(plain.gameObject).SetText("b");
            Assert.Equal("b", plain.text);
            // An object without a text component gives null.
            Assert.Null(ViewFactory.CreateTextView(new GameObject()));

            var fill = Fill(max: 4f);
            // The fill is value over max: 3 / 4 = 0.75.
            ViewFactory.CreateFloatView(fill).SetValue(3f);
            Assert.Equal(0.75f, fill.GetComponent<Image>().fillAmount);
            var views = new GameObject("Views");
            var integer = views.AddComponent<ObjectSwitcherIntegerView>();
            var boolean = views.AddComponent<BehaviourEnableBooleanView>();
            var address = views.AddComponent<SpriteAddressView>();
            Assert.Same(integer, ViewFactory.CreateIntegerView(views));
            Assert.Same(boolean, ViewFactory.CreateBooleanView(views));
            Assert.Same(address, ViewFactory.CreateAddressView(views));
            // An object lacking a float view gives null.
            Assert.Null(ViewFactory.CreateFloatView(views));
        }

        [Fact]
        public void CompositeFloatViewSpreadsTheClampedValue()
        {
            var root = Host.Build("Hearts").transform;
            var fills = Enumerable.Range(0, 4).Select(_ => Fill(root)).ToArray();
            var composite = root.gameObject.AddComponent<CompositeFloatView>();
            Host.Set(composite, "m_FloatViewObjects", fills);
            // Max 3 is spread over four fills of one unit each, so the fourth can never fill.
            Host.Set(composite, "m_Max", 3f);
            root.gameObject.SetActive(true);

            float[] Amounts() => fills.Select(f => f.GetComponent<Image>().fillAmount).ToArray();
            // 2.5 fills the first two and half of the third.
            composite.SetValue(2.5f);
            Assert.Equal(new[] { 1f, 1f, 0.5f, 0f }, Amounts());
            // 9 is clamped to 3, and -1 to 0, before being spread.
            composite.SetValue(9f);
            Assert.Equal(new[] { 1f, 1f, 1f, 0f }, Amounts());
            composite.SetValue(-1f);
            Assert.Equal(new[] { 0f, 0f, 0f, 0f }, Amounts());
        }

        [Fact]
        public void FloatToTextFormatsClampsOrShowsTheOutOfRangeMessage()
        {
            // The out-of-range message comes from the registered manager, whose fake returns the
            // id and the language.
            Register<ObnoZo.Message.IMessageManager>(new TestMessageManager());
            var gameObject = Host.Build("Score");
            var text = gameObject.AddComponent<Text>();
            var adapter = gameObject.AddComponent<FloatToTextAdapter>();
            foreach (var (field, value) in new (string, object)[] { ("m_Format", "000"), ("m_HasMinValue", true), ("m_MinValue", 0f),
                ("m_HasMaxValue", true), ("m_MaxValue", 100f), ("m_isClamp", true), ("m_OutOfRangeMessageId", "over") })
            {
                Host.Set(adapter, field, value);
            }
            gameObject.SetActive(true);

            // Format "000" pads to three digits. With clamping on, -3 and 250 show the bounds 0
            // and 100.
            adapter.SetValue(7f);
            Assert.Equal("007", text.text);
            adapter.SetValue(-3f);
            Assert.Equal("000", text.text);
            adapter.SetValue(250f);
            Assert.Equal("100", text.text);
            // Without clamping, a value beyond the range shows the message instead of a number.
            Host.Set(adapter, "m_isClamp", false);
            adapter.SetValue(250f);
            Assert.Equal("over:Japanese", text.text);
        }

        [Fact]
        public void SwitchersAndBooleanViewsFollowTheValue()
        {
            var gameObject = Host.Build("Switchers");
            var image = gameObject.AddComponent<Image>();
            var colors = gameObject.AddComponent<ColorSwitcherIntegerView>();
            Host.Set(colors, "m_Colors", new[] { Color.white, Color.black });
            var profiles = new[] { Host.Asset<VolumeProfile>(), Host.Asset<VolumeProfile>() };
            var volumes = gameObject.AddComponent<VolumeProfileSwitcherIntegerView>();
            Host.Set(volumes, "m_Profiles", profiles);
            var children = Enumerable.Range(0, 3).Select(i => new GameObject("Child" + i)).ToArray();
            var objects = gameObject.AddComponent<ObjectSwitcherIntegerView>();
            Host.Set(objects, "m_Objects", children);
            var enabler = gameObject.AddComponent<BehaviourEnableBooleanView>();
            Host.Set(enabler, "m_Behaviour", image);
            Host.Set(enabler, "m_isReverse", true);
            var activator = gameObject.AddComponent<ObjectActiveBooleanView>();
            gameObject.SetActive(true);

            // Each switcher takes index 1: the second color, the second profile set on a Volume,
            // and only the second child active.
            colors.SetValue(1);
            volumes.SetValue(1);
            objects.SetValue(1);
            Assert.Equal(Color.black, image.color);
            Assert.Same(profiles[1], gameObject.GetComponent<Volume>().profile);
            Assert.Equal(new[] { false, true, false }, children.Select(c => c.activeSelf));
            // Index 3 is past the three children, and every child ends inactive.
            objects.SetValue(3);
            Assert.DoesNotContain(true, children.Select(c => c.activeSelf));

            // m_isReverse inverts the value: true disables the image and false enables it.
            enabler.SetValue(true);
            Assert.False(image.enabled);
            enabler.SetValue(false);
            Assert.True(image.enabled);
            // The activator, given no field, deactivates the object it sits on.
            activator.SetValue(false);
            Assert.False(gameObject.activeSelf);
        }

        [Fact]
        public void SpriteAddressViewShowsTheNewestLoadedSprite()
        {
            // Each load waits on a gate the test opens, so the order of completion is chosen here.
            var loader = new TestAssetLoader();
            Register<ObnoZo.Asset.IAssetLoader>(loader);
            var sprites = new[] { "a", "b", "c" }.Select(name => Host.Asset<Sprite>(name)).ToArray();
            foreach (var sprite in sprites)
            {
                Host.PutResource(sprite.name, sprite);
            }
            var placeholder = Host.Asset<Sprite>("wait");
            var view = Make<SpriteAddressView>("Icon", null, false, ("m_DefaultSprite", placeholder));
            var image = view.gameObject.AddComponent<Image>();

            // Loads a and b are superseded before they complete. With IsCancellable on they throw
            // instead of delivering an asset, so nothing of theirs is released, and only c, the
            // newest, is shown.
            view.SetAddress("a");
            view.SetAddress("b");
            loader.Pending[0].Gate.TrySetResult();
            view.SetAddress("c");
            loader.Pending[2].Gate.TrySetResult();
            loader.Pending[1].Gate.TrySetResult();
            Assert.Same(sprites[2], image.sprite);

            // A new address shows the placeholder at once and releases the shown c, making
            // Released 1, until load 3 completes with a.
            view.SetAddress("a");
            Assert.Same(placeholder, image.sprite);
            Assert.Equal(1, loader.Released);
            loader.Pending[3].Gate.TrySetResult();
            Assert.Same(sprites[0], image.sprite);

            // A load that ends after it was superseded is released.
            loader.IsCancellable = false;
            // With cancellation ignored, a is released as soon as b is requested, as c was above.
            // b is released when it completes after c superseded it, so Released reaches 3.
            view.SetAddress("b");
            view.SetAddress("c");
            loader.Pending[4].Gate.TrySetResult();
            loader.Pending[5].Gate.TrySetResult();
            Assert.Equal((3, sprites[2]), (loader.Released, image.sprite));
        }
    }
}

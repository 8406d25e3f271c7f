/*
 * Checks three things. Embedded message text and an image both switch when the message manager's
 * language changes. A loading view times its fades, and its gauge follows reported progress. A
 * debug loader loads additive scenes on creation and unloads them when destroyed. Components are
 * built with Add, which writes serialized fields before the objects are activated.
 */
using ObnoZo.Debug.Scene;
using ObnoZo.Message;
using ObnoZo.Scene;
using ObnoZo.Tween;
using ObnoZo.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class MessageAndSceneTests : SceneTest
    {
        /// <summary>
        /// Fields are set by name right after AddComponent; callers keep the object inactive until
        /// every field is written and then activate it.
        /// </summary>
        static T Add<T>(GameObject gameObject, params (string Field, object Value)[] fields) where T : Component
        {
            var component = gameObject.AddComponent<T>();
            foreach (var (field, value) in fields)
            {
                Host.Set(component, field, value);
            }
            return component;
        }

        [Fact]
        public void EmbeddedTextAndImageFollowTheLanguage()
        {
            // The manager is registered under its own type and under IMessageManager; its text for
            // an id reads id:language, for example "title:Japanese".
            var messages = Register(new TestMessageManager());
            Register<IMessageManager>(messages);
            var sprites = new[] { Host.Asset<Sprite>("ja"), Host.Asset<Sprite>("en") };
            var textObject = Host.Build("text");
            var text = textObject.AddComponent<Text>();
            Add<EmbeddedMessageText>(textObject, ("m_MessageId", "title"));
            var imageObject = Host.Build("image");
            var image = imageObject.AddComponent<Image>();
            // Sprite index 0 is shown for Japanese and index 1 for English.
            Add<EmbeddedTextImage>(imageObject, ("m_Image", image), ("m_Sprites", sprites));
            textObject.SetActive(true);
            imageObject.SetActive(true);
            Assert.Equal("title:Japanese", text.text);
            Assert.Same(sprites[0], image.sprite);

            messages.LanguageProperty.Value = LanguageCode.English;
            Assert.Equal("title:English", text.text);
            Assert.Same(sprites[1], image.sprite);
        }

        [Fact]
        public void LoadingViewFadesInShowsProgressAndFadesOut()
        {
            var root = Host.Build("loading", null, true);
            var fader = Host.Build("Fader", root.transform, true);
            var alpha = fader.AddComponent<Image>();
            var gaugeObject = Host.Build("LoadingGauge", root.transform, true);
            var meter = (RectTransform)Host.Build("Meter", gaugeObject.transform, true).transform;
            // With empty x 0 and full x 100, progress 0.5 puts the meter at x 50.
            var gauge = Add<UIGauge>(gaugeObject, ("m_MeterEmptyX", 0f), ("m_MeterFullX", 100f), ("m_MeterTransform", meter));
            var view = Add<LoadingViewBase>(root, ("m_Fader", fader.AddComponent<AlphaTweener>()), ("m_Gauge", gauge));
            foreach (var gameObject in new[] { fader, gaugeObject, meter.gameObject, root })
            {
                gameObject.SetActive(true);
            }
            // Activating the view registers it as the ILoadingView service.
            Assert.Same(view, ServiceLocator.Resolve<ILoadingView>());

            // Loading without an instant start hides the gauge and fades alpha up from 0. Alpha is
            // 0.5 after 30 steps, so the fade spans about 60 steps and has finished after 61.
            var starting = view.StartLoading(false);
            Assert.False(gauge.gameObject.activeSelf);
            Assert.Equal(0f, alpha.color.a);
            Host.Step(30);
            Assert.Equal(0.5f, alpha.color.a, 3);
            Host.Step(31);
            Assert.True(starting.GetAwaiter().IsCompleted);
            Assert.True(gauge.gameObject.activeSelf);
            Assert.Equal(1f, alpha.color.a);

            // Progress reaches the meter over steps, not at once; after 10 steps the meter is at
            // 50.
            view.Progress.Report(0.5f);
            Host.Step(10);
            Assert.Equal(50f, meter.anchoredPosition.x, 3);

            // Finishing keeps the gauge shown for 15 steps and completes on the 16th, hiding it.
            // The fade-out then brings alpha back to 0 within 61 steps.
            var finishing = view.FinishLoading();
            Host.Step(15);
            Assert.True(gauge.gameObject.activeSelf);
            Host.Step();
            Assert.True(finishing.GetAwaiter().IsCompleted);
            Assert.False(gauge.gameObject.activeSelf);
            Host.Step(61);
            Assert.Equal(0f, alpha.color.a);

            // The instant start sets alpha to 1, shows the gauge and resets the meter to 0 without
            // waiting for steps.
            view.StartLoading(true);
            Assert.Equal(1f, alpha.color.a);
            Assert.True(gauge.gameObject.activeSelf);
            Assert.Equal(0f, meter.anchoredPosition.x);
        }

        [Fact]
        public void DebugSceneLoaderLoadsItsScenesAndUnloadsThemOnDestroy()
        {
            var scenes = new[] { "Assets/Scenes/System.unity", "Assets/Scenes/Sound.unity" };
            var loader = Make<DebugSceneLoader>(null, null, false, ("m_AdditiveScenePathList", scenes));
            Assert.True(Host.IsSceneLoaded(scenes[0]) && Host.IsSceneLoaded(scenes[1]));

            // Destroy takes effect at the end of the frame, so one step passes before both scenes
            // are checked as unloaded.
            Object.Destroy(loader.gameObject);
            Host.Step();
            Assert.False(Host.IsSceneLoaded(scenes[0]) || Host.IsSceneLoaded(scenes[1]));
        }
    }
}

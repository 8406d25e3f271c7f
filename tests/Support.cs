/*
 * Provides shared test scaffolding. A base class resets the Host scene around each test and
 * withdraws the services it registered with the ServiceLocator. In-memory fakes for messages,
 * input, sound and asset loading record or gate what the code under test asks of them. Tests
 * register the fakes through SceneTest.Register and drive them through their public lists and
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using ObnoZo;
using ObnoZo.Asset;
using ObnoZo.Input;
using ObnoZo.Message;
using ObnoZo.Sound;
using UniRx;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObnoZo.Tests
{
    /// <summary>
    /// A fresh scene for each test; the services a test registers are withdrawn after it.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        /// <summary>
        /// Holds the disposables returned by ServiceLocator.Register. Disposing it in Dispose
        /// withdraws every service the test registered.
        /// </summary>
        readonly CompositeDisposable m_Registrations = new();

        protected SceneTest()
        {
            // Starts each test on an empty scene, whatever the previous test left.
            Host.Reset();
        }

        protected T Register<T>(T service)
        {
            ServiceLocator.Register(service).AddTo(m_Registrations);
            return service;
        }

        /// <summary>
        /// Builds an object inactive, adds the component, writes its fields, then activates it, as
        /// scene loading does.
        /// </summary>
        protected static T Make<T>(string name = null, Transform parent = null, bool isRect = false, params (string Field, object Value)[] fields) where T : Component
        {
            // Fields are written by name through Host.Set before SetActive, so Awake and OnEnable
            // see the written values rather than defaults.
            var gameObject = Host.Build(name ?? typeof(T).Name, parent, isRect);
            var component = gameObject.AddComponent<T>();
            foreach (var (field, value) in fields)
            {
                Host.Set(component, field, value);
            }
            gameObject.SetActive(true);
            return component;
        }

        public virtual void Dispose()
        {
            // Services are withdrawn before the scene is reset.
            m_Registrations.Dispose();
            Host.Reset();
        }
    }

    public sealed class TestMessageManager : IMessageManager
    {
        /// <summary>
        /// Starts in Japanese; a test can set Value to push a change through Language.
        /// </summary>
        public ReactiveProperty<LanguageCode> LanguageProperty { get; } = new(LanguageCode.Japanese);
        public IReadOnlyReactiveProperty<LanguageCode> Language => LanguageProperty;
        /// <summary>
        /// Joins the id and the current language with a colon, for example "over:Japanese", so
        /// assertions show which id and language were requested.
        /// </summary>
        public string Get(string messageId) => $"{messageId}:{LanguageProperty.Value}";
    }

    /// <summary>
    /// Hands keys to the registered inputtables from the highest UI level down, until one absorbs them.
    /// </summary>
    public sealed class TestInputFacilitator : IInputFacilitator
    {
        public List<IInputtable> Inputtables { get; } = new();
        public void Register(IInputtable inputtable) => Inputtables.Add(inputtable);
        public void Unregister(IInputtable inputtable) => Inputtables.Remove(inputtable);

        public void Send(params CommonKeyType[] keys)
        {
            // Keys are passed as their integer values, which is the form IDeviceInput queries
            // take.
            var input = new TestDeviceInput(keys.Select(key => (int)key).ToArray());
            // The list is copied first so an inputtable may register or unregister while handling
            // input. OrderByDescending is stable, so equal UiLevels keep registration order.
            foreach (var inputtable in Inputtables.OrderByDescending(i => i.UiLevel).ToArray())
            {
                // Both time arguments get one frame's seconds. A true result means the keys were
                // absorbed, and lower levels get none.
                if (inputtable.Input(input, Host.FrameSeconds, Host.FrameSeconds))
                {
                    break;
                }
            }
        }
    }

    public sealed class TestDeviceInput : IDeviceInput
    {
        readonly int[] m_Keys;

        public TestDeviceInput(params int[] keys)
        {
            m_Keys = keys;
        }

        public DeviceInputType InputType => DeviceInputType.Keyboard;
        /// <summary>
        /// Every listed key counts as both triggered and pressed for the whole life of this input.
        /// </summary>
        public bool IsKeyTriggered(int keyType) => m_Keys.Contains(keyType);
        public bool IsKeyPressing(int keyType) => m_Keys.Contains(keyType);
        public Vector2 GetRightStickVector() => Vector2.zero;
        public Vector2 GetLeftStickVector() => Vector2.zero;
        public float GetMouseWheel() => 0f;
    }

    public sealed class TestSoundPlayer : ISoundPlayer, IMenuSoundPlayer
    {
        /// <summary>
        /// Records calls in order, each as a short tag with the id appended where the method takes
        /// one. Fade and loop arguments are not recorded.
        /// </summary>
        public List<string> Played { get; } = new();
        public void PlayBgm(string address, float changeFadeOutDuration) => Played.Add("bgm:" + address);
        public void StopBgm(float fadeDuration) => Played.Add("stopbgm");
        public void PlaySe(string seId, float fadeDuration = 0f, bool isLoop = false) => Played.Add("se:" + seId);
        public void StopSe(string seId, float fadeDuration = 0f) => Played.Add("stopse:" + seId);
        public void PlayVoice(string voiceId) => Played.Add("voice:" + voiceId);
        public void PauseVoice() => Played.Add("pausevoice");
        public void ResumeVoice() => Played.Add("resumevoice");
        public void PlayEnterSe() => Played.Add("enter");
        public void PlayCursorSe() => Played.Add("cursor");
        public void PlayDecideSe() => Played.Add("decide");
        public void PlayDeniedSe() => Played.Add("denied");
        public void PlayCancelSe() => Played.Add("cancel");
    }

    /// <summary>
    /// Loads assets put under Resources, completing each load when the test says so; a cancelled
    /// load reports it only then.
    /// </summary>
    public sealed class TestAssetLoader : IAssetLoader
    {
        /// <summary>
        /// Holds one entry per load, in call order, so a test completes a chosen load by index with
        /// Gate.TrySetResult.
        /// </summary>
        public List<(string Address, UniTaskCompletionSource Gate)> Pending { get; } = new();
        /// <summary>
        /// Counts Dispose calls on loaded assets.
        /// </summary>
        public int Released { get; private set; }
        public bool IsCancellable { get; set; } = true;

        public async UniTask<IDisposableAsset<T>> LoadAssetAsync<T>(string address, CancellationToken cancellationToken = default)
        {
            var gate = new UniTaskCompletionSource();
            Pending.Add((address, gate));
            // Nothing loads until the test opens this load's gate.
            await gate.Task;
            // Cancellation is checked only after the gate opens, and not at all when IsCancellable
            // is false. In that case the caller receives a superseded asset it has to dispose.
            if (IsCancellable) cancellationToken.ThrowIfCancellationRequested();
            // Loads by address from Resources. The cast through object lets any T compile, and it
            // throws if the loaded object is not a T.
            return new Loaded<T>((T)(object)Resources.Load<UnityEngine.Object>(address), this);
        }

        public UniTask<IDisposableAsset<GameObject>> InstantiateAsync(string address, Transform parent = null, bool instantiateInWorldSpace = false, CancellationToken cancellationToken = default)
        {
            throw new NotSupportedException();
        }

        sealed class Loaded<T> : IDisposableAsset<T>
        {
            readonly TestAssetLoader m_Loader;

            public Loaded(T asset, TestAssetLoader loader)
            {
                Asset = asset;
                m_Loader = loader;
            }

            public T Asset { get; }
            /// <summary>
            /// Disposing only counts a release; nothing is unloaded.
            /// </summary>
            public void Dispose() => m_Loader.Released++;
        }
    }
}

// Stand-in for the rest of UnityEngine the project calls: attributes, Time, Screen, GL, Resources,
// Camera, rendering assets, Animator with its state machine behaviours, and audio.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        internal readonly Type m_Type1;
        internal readonly Type m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteAlways : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public static class Time
    {
        static readonly Stopwatch s_Stopwatch = Stopwatch.StartNew();

        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)s_Stopwatch.Elapsed.TotalSeconds;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The new size shows in width and height at once, and fullscreen is ignored. Unity applies
        /// a resolution change only after the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>Nothing is drawn here, so clearing has nothing to clear.</summary>
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new();

        /// <summary>Null when nothing of that type lies under the path.</summary>
        public static T Load<T>(string path) where T : Object => s_Assets.TryGetValue(path, out var asset) ? asset as T : null;
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        /// <summary>A perspective projection through the viewport rect; z is the distance along the view.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var pixelX = rect.x * Screen.width;
            var pixelY = rect.y * Screen.height;
            var pixelWidth = rect.width * Screen.width;
            var pixelHeight = rect.height * Screen.height;
            var focal = 1f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var ndcX = view.x * focal / (pixelWidth / pixelHeight) / view.z;
            var ndcY = view.y * focal / view.z;
            return new Vector3(pixelX + (ndcX + 1f) / 2f * pixelWidth, pixelY + (ndcY + 1f) / 2f * pixelHeight, view.z);
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public int intParameter { get; set; }
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> m_Events = new();

        public AnimationEvent[] events => m_Events.ToArray();

        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimationClip> m_Clips = new();

        public AnimationClip[] animationClips => m_Clips.ToArray();
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public bool IsName(string name) => m_Name == name;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
        }
    }

    /// <summary>Keeps the triggers set on it and the behaviours of its controller; the host plays its states.</summary>
    public sealed class Animator : Behaviour
    {
        internal readonly List<string> m_Triggers = new();
        internal readonly List<StateMachineBehaviour> m_Behaviours = new();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// Each call appends another entry, so a trigger set twice needs two TakeTrigger calls
        /// before it is gone. A Unity trigger is a single flag that stays set until a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) => m_Triggers.Add(name);

        public T GetBehaviour<T>() where T : StateMachineBehaviour => m_Behaviours.OfType<T>().FirstOrDefault();
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_IsPaused;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            m_IsPaused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            m_IsPaused = false;
        }

        public void Pause()
        {
            m_IsPaused = m_IsPaused || isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = isPlaying || m_IsPaused;
            m_IsPaused = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Parameters = new();

        /// <summary>Only exposed parameters can be set; the host exposes them.</summary>
        public bool SetFloat(string name, float value)
        {
            if (!m_Parameters.ContainsKey(name))
            {
                return false;
            }
            m_Parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => m_Parameters.TryGetValue(name, out value);

        internal void Expose(string name, float value) => m_Parameters[name] = value;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;

        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
    }

    public struct Scene
    {
        internal int m_Handle;
    }

    /// <summary>Keeps which scenes are loaded; scene contents are the game's and are not built here.</summary>
    public static class SceneManager
    {
        internal static readonly Dictionary<int, string> s_Paths = new();
        static int s_NextHandle = 1;

        /// <summary>
        /// In Single mode the current objects are unloaded at once, within this call. Unity's
        /// LoadScene does the load in the next frame.
        /// </summary>
        public static Scene LoadScene(string sceneName, LoadSceneParameters parameters)
        {
            if (parameters.loadSceneMode == LoadSceneMode.Single)
            {
                s_Paths.Clear();
                Runtime.UnloadScene();
            }
            var scene = new Scene { m_Handle = s_NextHandle++ };
            s_Paths[scene.m_Handle] = sceneName;
            return scene;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, new LoadSceneParameters(LoadSceneMode.Single));

        /// <summary>
        /// Only the scene's path record is dropped, at once, and the returned operation has no
        /// members. Unity unloads the scene's objects over later frames and reports progress
        /// through the operation.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            s_Paths.Remove(scene.m_Handle);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
    }
}

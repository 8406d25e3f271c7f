// The host's part of the Unity stand-in: what the engine and the editor do and no project line
// does. Tests and the example drive a scene through it; the project's sources never call it.
using System;
using System.Linq;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameSeconds = 1f / 60f;

        /// <summary>One frame: Start, Update, coroutine steps, LateUpdate, then pending destroys.</summary>
        public static void Step(float deltaTime = FrameSeconds) => Runtime.Step(deltaTime);

        public static void Step(int frames, float deltaTime = FrameSeconds)
        {
            for (var i = 0; i < frames; i++)
            {
                Runtime.Step(deltaTime);
            }
        }

        /// <summary>Empties the scene, the Resources and the loaded scenes, as a new play session starts.</summary>
        public static void Reset()
        {
            foreach (var gameObject in Runtime.s_GameObjects.ToArray())
            {
                gameObject.m_IsDontDestroyOnLoad = false;
            }
            Runtime.UnloadScene();
            Resources.s_Assets.Clear();
            SceneManagement.SceneManager.s_Paths.Clear();
            Screen.SetResolution(1920, 1080, false);
        }

        /// <summary>An object built inactive, to be filled before SetActive(true) wakes it, as scene loading does.</summary>
        public static GameObject Build(string name, Transform parent = null, bool isRect = false)
        {
            var gameObject = isRect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            gameObject.m_ActiveSelf = false;
            gameObject.transform.SetParent(parent, false);
            return gameObject;
        }

        /// <summary>An object kept out of the scene to be instantiated; it is never woken.</summary>
        public static GameObject Prefab(string name, bool isRect = false)
        {
            var gameObject = isRect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            gameObject.m_IsPrefab = true;
            Runtime.s_GameObjects.Remove(gameObject);
            return gameObject;
        }

        public static T Asset<T>(string name = "") where T : Object, new() => new T { name = name };

        /// <summary>Writes a serialized field, as loading a scene or an asset does.</summary>
        public static T Set<T>(T target, string fieldName, object value) where T : class
        {
            var field = Cloner.SerializedFields(target.GetType()).FirstOrDefault(f => f.Name == fieldName)
                        ?? throw new ArgumentException($"{target.GetType().Name} has no serialized field {fieldName}");
            field.SetValue(target, value);
            return target;
        }

        public static void PutResource(string path, Object asset) => Resources.s_Assets[path] = asset;

        public static void AddClip(RuntimeAnimatorController controller, AnimationClip clip) => controller.m_Clips.Add(clip);

        public static T AddBehaviour<T>(Animator animator) where T : StateMachineBehaviour, new()
        {
            var behaviour = new T();
            animator.m_Behaviours.Add(behaviour);
            return behaviour;
        }

        public static bool TakeTrigger(Animator animator, string name) => animator.m_Triggers.Remove(name);

        /// <summary>The animator leaves the named state: its behaviours hear of it.</summary>
        public static void ExitState(Animator animator, string stateName, int layerIndex = 0)
        {
            foreach (var behaviour in animator.m_Behaviours.ToArray())
            {
                behaviour.OnStateExit(animator, new AnimatorStateInfo { m_Name = stateName }, layerIndex);
            }
        }

        public static void ExitStateMachine(Animator animator)
        {
            foreach (var behaviour in animator.m_Behaviours.ToArray())
            {
                behaviour.OnStateMachineExit(animator, 0);
            }
        }

        /// <summary>A clip's events reach the animator's object through SendMessage, as playing the clip does.</summary>
        public static void FireEvents(Animator animator, AnimationClip clip)
        {
            foreach (var animationEvent in clip.events)
            {
                animator.gameObject.SendMessage(animationEvent.functionName, animationEvent);
            }
        }

        public static AnimationEvent[] Events(AnimationClip clip) => clip.events;

        public static void Expose(AudioMixer mixer, string parameter, float value = 0f) => mixer.Expose(parameter, value);

        public static T AddVolumeComponent<T>(VolumeProfile profile) where T : VolumeComponent, new()
        {
            var component = new T();
            profile.m_Components.Add(component);
            return component;
        }

        public static bool IsSceneLoaded(string path) => SceneManagement.SceneManager.s_Paths.ContainsValue(path);

        /// <summary>The pointer enters the object, then clicks it, as the event system reports.</summary>
        public static void PointerEnter(GameObject target)
        {
            foreach (var handler in target.GetComponents<IPointerEnterHandler>())
            {
                handler.OnPointerEnter(new PointerEventData());
            }
        }

        public static void Click(GameObject target)
        {
            foreach (var handler in target.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(new PointerEventData());
            }
        }
    }
}

// Stand-in for Unity's player loop: wakes objects as they become active, runs Start, Update,
// coroutine steps and LateUpdate each frame, then pending destroys; clones hierarchies for
// Instantiate. Host.cs drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static readonly List<GameObject> s_GameObjects = new();
        static readonly List<Object> s_PendingDestroys = new();

        /// <summary>Awakes each behaviour of an active object once, then its children.</summary>
        public static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.m_IsAwoken && !behaviour.m_IsDestroyed)
                {
                    behaviour.m_IsAwoken = true;
                    Messages.Send(behaviour, "Awake");
                }
            }
            foreach (var child in gameObject.transform.m_Children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        static MonoBehaviour[] Running() => s_GameObjects
            .Where(gameObject => gameObject.activeInHierarchy)
            .SelectMany(gameObject => gameObject.m_Components.OfType<MonoBehaviour>())
            .Where(behaviour => behaviour.m_IsAwoken)
            .ToArray();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var starting = Running().Where(behaviour => !behaviour.m_IsStarted).ToArray();
            while (starting.Length > 0)
            {
                foreach (var behaviour in starting)
                {
                    if (behaviour.isActiveAndEnabled && !behaviour.m_IsDestroyed && !behaviour.m_IsStarted)
                    {
                        behaviour.m_IsStarted = true;
                        Messages.Send(behaviour, "Start");
                    }
                }
                starting = Running().Where(behaviour => !behaviour.m_IsStarted && behaviour.enabled).ToArray();
            }
            var running = Running().Where(behaviour => behaviour.m_IsStarted).ToArray();
            Each(running, behaviour => Messages.Send(behaviour, "Update"));
            // Coroutines of an object that has become inactive are only paused here and step again
            // once it is active, whereas Unity stops them for good on deactivation.
            foreach (var behaviour in running.Where(behaviour => !behaviour.m_IsDestroyed && behaviour.gameObject.activeInHierarchy))
            {
                foreach (var routine in behaviour.m_Coroutines.ToArray())
                {
                    // The value a routine yields is ignored, so each frame moves it one step, and
                    // a WaitForSeconds or a yielded nested routine does not wait as it would in
                    // Unity.
                    if (behaviour.m_Coroutines.Contains(routine) && !routine.MoveNext())
                    {
                        behaviour.m_Coroutines.Remove(routine);
                    }
                }
            }
            Each(running, behaviour => Messages.Send(behaviour, "LateUpdate"));
            FlushDestroys();
        }

        static void Each(MonoBehaviour[] behaviours, Action<MonoBehaviour> action)
        {
            foreach (var behaviour in behaviours)
            {
                if (behaviour.isActiveAndEnabled && !behaviour.m_IsDestroyed)
                {
                    action(behaviour);
                }
            }
        }

        public static void QueueDestroy(Object obj) => s_PendingDestroys.Add(obj);

        public static void FlushDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                var obj = s_PendingDestroys[0];
                s_PendingDestroys.RemoveAt(0);
                if (obj is GameObject gameObject)
                {
                    DestroyObject(gameObject);
                    gameObject.transform.m_Parent?.m_Children.Remove(gameObject.transform);
                }
                else if (obj is Component component && !component.m_IsDestroyed)
                {
                    DestroyComponent(component);
                    component.gameObject.m_Components.Remove(component);
                }
                else
                {
                    obj.m_IsDestroyed = true;
                }
            }
        }

        static void DestroyObject(GameObject gameObject)
        {
            if (gameObject.m_IsDestroyed)
            {
                return;
            }
            foreach (var component in gameObject.m_Components.ToArray())
            {
                DestroyComponent(component);
            }
            foreach (var child in gameObject.transform.m_Children.ToArray())
            {
                DestroyObject(child.gameObject);
            }
            gameObject.m_IsDestroyed = true;
            s_GameObjects.Remove(gameObject);
        }

        static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour behaviour && behaviour.m_IsAwoken && !behaviour.m_IsDestroyed)
            {
                behaviour.m_Coroutines.Clear();
                // Only OnDestroy is sent here; Unity first sends OnDisable to an enabled script on
                // an active object.
                Messages.Send(behaviour, "OnDestroy");
            }
            component.m_IsDestroyed = true;
        }

        /// <summary>Destroys every root object that was not kept with DontDestroyOnLoad.</summary>
        public static void UnloadScene()
        {
            foreach (var gameObject in s_GameObjects.Where(o => o.transform.parent == null && !o.m_IsDontDestroyOnLoad).ToArray())
            {
                QueueDestroy(gameObject);
            }
            FlushDestroys();
        }
    }

    /// <summary>
    /// Instantiate's copy: new component instances, serialized fields and the stand-in's component properties
    /// copied, references inside the clone remapped.
    /// </summary>
    internal static class Cloner
    {
        public static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var clone = CloneHierarchy(source, map);
            foreach (var pair in map.Where(pair => pair.Key is Component and not Transform).ToArray())
            {
                CopyFields(pair.Key, pair.Value, map);
                foreach (var property in EngineProperties(pair.Key.GetType()))
                {
                    property.SetValue(pair.Value, Remap(property.GetValue(pair.Key), map));
                }
            }
            clone.transform.SetParent(parent, false);
            Activate(source, clone);
            Runtime.Wake(clone);
            return clone;
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            clone.m_ActiveSelf = false;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform sourceRect && clone.transform is RectTransform cloneRect)
            {
                cloneRect.sizeDelta = sourceRect.sizeDelta;
                cloneRect.pivot = sourceRect.pivot;
            }
            foreach (var component in source.m_Components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_GameObject = clone;
                clone.m_Components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform.m_Children)
            {
                CloneHierarchy(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        static void Activate(GameObject source, GameObject clone)
        {
            clone.m_ActiveSelf = source.m_ActiveSelf;
            for (var i = 0; i < source.transform.childCount; i++)
            {
                Activate(source.transform.GetChild(i).gameObject, clone.transform.GetChild(i).gameObject);
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var current = type; current != null && current.Assembly != typeof(Object).Assembly; current = current.BaseType)
            {
                foreach (var field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public readonly field passes this test and is copied into the clone,
                    // whereas Unity's serializer leaves readonly fields out.
                    if ((field.IsPublic && !field.IsNotSerialized) || field.IsDefined(typeof(SerializeField), false))
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>An engine component's state, and a behaviour's enabled: the settable properties the stand-in's components declare.</summary>
        static IEnumerable<PropertyInfo> EngineProperties(Type type) => type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
            .Where(property => property.SetMethod?.IsPublic == true && property.DeclaringType.Assembly == typeof(Object).Assembly && property.DeclaringType.IsSubclassOf(typeof(Component)));

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, Remap(field.GetValue(source), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(Remap(array.GetValue(i), map), i);
                    }
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(Remap(item, map));
                    }
                    return newList;
                case not null when value.GetType().IsClass && value.GetType().IsSerializable && value is not string && value is not Delegate:
                    var instance = Activator.CreateInstance(value.GetType(), true);
                    CopyFields(value, instance, map);
                    return instance;
                default:
                    return value;
            }
        }
    }
}

// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject): components, activation, Awake, Instantiate, Destroy and Unity's null check,
// driven by the frame loop in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_IsDestroyed;
        string m_Name = "";

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value;
        }

        public static void Destroy(Object obj)
        {
            if (obj is not null)
            {
                Runtime.QueueDestroy(obj);
            }
        }

        /// <summary>Only a root object is kept; Unity ignores the call for a child.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target is Component component ? component.gameObject : target as GameObject;
            if (gameObject != null && gameObject.transform.parent == null)
            {
                gameObject.m_IsDontDestroyOnLoad = true;
            }
        }

        /// <summary>The clone keeps the original's local pose under the new parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var sourceObject = original is Component component ? component.gameObject : original as GameObject;
            var clone = Cloner.Clone(sourceObject, parent);
            if (original is Component originalComponent)
            {
                return (T)(Object)clone.m_Components[sourceObject.m_Components.IndexOf(originalComponent)];
            }
            return (T)(Object)clone;
        }

        public static bool operator ==(Object a, Object b)
        {
            var aIsNull = a is null || a.m_IsDestroyed;
            var bIsNull = b is null || b.m_IsDestroyed;
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => !(obj is null || obj.m_IsDestroyed);

        public override bool Equals(object other) => other is Object obj ? this == obj : other is null && m_IsDestroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Gives the name alone in this stub, whereas Unity's ToString appends the type in
        /// parentheses, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new();
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefab;
        internal bool m_IsDontDestroyOnLoad;
        Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Runtime.s_GameObjects.Add(this);
            foreach (var type in components.Where(type => type != typeof(RectTransform) && type != typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy =>
            !m_IsDestroyed && m_ActiveSelf && (m_Transform.m_Parent != null ? m_Transform.m_Parent.gameObject.activeInHierarchy : !m_IsPrefab);

        /// <summary>
        /// SetActive here only calls Wake, so activation sends just Awake and deactivation sends
        /// nothing; Unity also sends OnEnable to enabled scripts on activation and OnDisable on
        /// deactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            m_ActiveSelf = value;
            if (value)
            {
                Runtime.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            if (type == typeof(RectTransform))
            {
                var rectTransform = new RectTransform();
                rectTransform.CopyFrom(m_Transform);
                m_Components[0] = m_Transform = rectTransform;
                return rectTransform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            if (activeInHierarchy)
            {
                Runtime.Wake(this);
            }
            return component;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>The object itself comes first, then its children depth first; inactive objects are skipped.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        static void Collect<T>(GameObject gameObject, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            list.AddRange(gameObject.m_Components.OfType<T>());
            foreach (var child in gameObject.transform.m_Children)
            {
                Collect(child.gameObject, list, includeInactive);
            }
        }

        /// <summary>Calls the named method on every script (MonoBehaviour) that has one, as an animation event does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script has is dropped silently, since Messages.Send returns
            // when it finds no method, whereas Unity's default RequireReceiver option reports an
            // error.
            foreach (var component in m_Components.OfType<MonoBehaviour>().ToArray())
            {
                Messages.Send(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public override string name
        {
            get => m_GameObject.name;
            set => m_GameObject.name = value;
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag in this stub; in Unity, setting it on a script of an active object sends
        /// OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_IsAwoken;
        internal bool m_IsStarted;
        internal readonly List<IEnumerator> m_Coroutines = new();

        /// <summary>Runs the named IEnumerator method, private ones included, up to its first yield now and a step a frame after.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var method = Messages.Find(GetType(), methodName);
            return StartCoroutine((IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { null }));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts here even on an inactive object, whereas Unity refuses to start a
            // coroutine on an inactive object and logs an error.
            if (routine.MoveNext())
            {
                m_Coroutines.Add(routine);
            }
            return new Coroutine();
        }

    }

    public sealed class Coroutine
    {
        internal Coroutine()
        {
        }
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>Finds message methods by name, private ones and base classes' included, the most derived first.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new();

        public static MethodInfo Find(Type type, string name)
        {
            if (!s_Cache.TryGetValue((type, name), out var method))
            {
                for (var current = type; current != null && method == null; current = current.BaseType)
                {
                    method = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                s_Cache[(type, name)] = method;
            }
            return method;
        }

        /// <summary>An AnimationEvent argument is handed over whole or as the parameter the method takes.</summary>
        public static void Send(object target, string name, object value = null)
        {
            var method = Find(target.GetType(), name);
            if (method == null)
            {
                return;
            }
            object[] arguments = null;
            if (method.GetParameters().Length == 1)
            {
                var parameterType = method.GetParameters()[0].ParameterType;
                if (value is AnimationEvent animationEvent && parameterType != typeof(AnimationEvent))
                {
                    // Every parameter type other than string and AnimationEvent gets intParameter
                    // here, while Unity hands floatParameter to a float parameter and
                    // objectReferenceParameter to an Object parameter.
                    value = parameterType == typeof(string) ? animationEvent.stringParameter : animationEvent.intParameter;
                }
                arguments = new[] { value };
            }
            try
            {
                method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
            }
        }
    }
}

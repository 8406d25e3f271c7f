// Small working replacement for UniRx: subjects, operators and disposables are handed on to
// System.Reactive; ReactiveProperty, AddTo(Component), UpdateAsObservable, Observable.EveryUpdate and
// ObservableStateMachineTrigger are written on the Unity stand-in's components.
using System;
using System.Collections;
using System.Collections.Generic;
using Rx = System.Reactive.Linq.Observable;
using RxSubjects = System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    [Serializable]
    public readonly struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default;

        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        /// <summary>
        /// Unit has no ToString here, so it gives the struct's type name, unlike UniRx, where it
        /// gives "()".
        /// </summary>
        public override int GetHashCode() => 0;
    }

    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    /// <summary>Gives its value on subscribe and each new value after; an equal value is skipped.</summary>
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        readonly RxSubjects.BehaviorSubject<T> m_Subject;

        public ReactiveProperty() : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            m_Subject = new RxSubjects.BehaviorSubject<T>(initialValue);
        }

        public T Value
        {
            get => m_Subject.Value;
            set
            {
                if (!EqualityComparer<T>.Default.Equals(m_Subject.Value, value))
                {
                    m_Subject.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer) => m_Subject.Subscribe(observer);

        /// <summary>Completes its subscribers; its value stays readable, and disposing again does nothing.</summary>
        public void Dispose() => m_Subject.OnCompleted();
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T>
    {
    }

    public sealed class Subject<T> : ISubject<T>, IDisposable
    {
        readonly RxSubjects.Subject<T> m_Subject = new();

        public void OnNext(T value) => m_Subject.OnNext(value);
        public void OnError(Exception error) => m_Subject.OnError(error);
        public void OnCompleted() => m_Subject.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => m_Subject.Subscribe(observer);
        public void Dispose() => m_Subject.Dispose();
    }

    /// <summary>Gives every value sent so far to each new subscriber, then the ones after.</summary>
    public sealed class ReplaySubject<T> : ISubject<T>, IDisposable
    {
        readonly RxSubjects.ReplaySubject<T> m_Subject = new();

        public void OnNext(T value) => m_Subject.OnNext(value);
        public void OnError(Exception error) => m_Subject.OnError(error);
        public void OnCompleted() => m_Subject.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => m_Subject.Subscribe(observer);
        public void Dispose() => m_Subject.Dispose();
    }

    /// <summary>Gives its last value once it completes, also to later subscribers.</summary>
    public sealed class AsyncSubject<T> : ISubject<T>, IDisposable
    {
        readonly RxSubjects.AsyncSubject<T> m_Subject = new();

        public void OnNext(T value) => m_Subject.OnNext(value);
        public void OnError(Exception error) => m_Subject.OnError(error);
        public void OnCompleted() => m_Subject.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => m_Subject.Subscribe(observer);
        public void Dispose() => m_Subject.Dispose();
    }

    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly System.Reactive.Disposables.CompositeDisposable m_Disposables = new();

        public int Count => m_Disposables.Count;
        public bool IsReadOnly => false;
        public void Add(IDisposable item) => m_Disposables.Add(item);
        public bool Remove(IDisposable item) => m_Disposables.Remove(item);
        public void Clear() => m_Disposables.Clear();
        public bool Contains(IDisposable item) => m_Disposables.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => m_Disposables.CopyTo(array, arrayIndex);
        public IEnumerator<IDisposable> GetEnumerator() => m_Disposables.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() => m_Disposables.Dispose();
    }

    /// <summary>Its token is cancelled when it is disposed.</summary>
    public sealed class CancellationDisposable : IDisposable
    {
        readonly System.Reactive.Disposables.CancellationDisposable m_Disposable = new();

        public System.Threading.CancellationToken Token => m_Disposable.Token;
        public void Dispose() => m_Disposable.Dispose();
    }

    public static class Disposable
    {
        public static IDisposable Create(Action dispose) => System.Reactive.Disposables.Disposable.Create(dispose);
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Disposed when the component's object is destroyed, at once if it already is.</summary>
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }
            Triggers.ObservableDestroyTrigger.Of(gameObjectComponent.gameObject).m_Disposables.Add(disposable);
            return disposable;
        }
    }

    public static class Observable
    {
        public static IObservable<T> Return<T>(T value) => Rx.Return(value);

        /// <summary>A value each frame, from an object that the scene keeps.</summary>
        public static IObservable<long> EveryUpdate() => Triggers.FrameDispatcher.Instance.m_Frames;

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) => Rx.Select(source, selector);

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);

        /// <summary>
        /// A source that completes without a value just completes here, unlike UniRx's First, which
        /// then sends an InvalidOperationException.
        /// </summary>
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.Take(source, 1);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(System.Reactive.Observer.Create(onNext));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) =>
            source.Subscribe(System.Reactive.Observer.Create(onNext, onCompleted));
    }
}

namespace UniRx.Triggers
{
    /// <summary>Disposes what was added to it when its object is destroyed.</summary>
    internal sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly CompositeDisposable m_Disposables = new();

        internal static ObservableDestroyTrigger Of(GameObject gameObject) =>
            gameObject.GetComponent<ObservableDestroyTrigger>() ?? gameObject.AddComponent<ObservableDestroyTrigger>();

        void OnDestroy() => m_Disposables.Dispose();
    }

    /// <summary>Raises each Update of its object, and completes when the object is destroyed.</summary>
    internal sealed class ObservableUpdateTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> m_Update = new();

        void Update() => m_Update.OnNext(Unit.Default);

        void OnDestroy() => m_Update.OnCompleted();
    }

    internal sealed class FrameDispatcher : MonoBehaviour
    {
        static FrameDispatcher s_Instance;
        internal readonly Subject<long> m_Frames = new();
        /// <summary>
        /// One count is shared by every EveryUpdate subscriber, so a late subscriber starts at the
        /// current count, unlike UniRx, where each subscription counts from 0.
        /// </summary>
        long m_FrameCount;

        internal static FrameDispatcher Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    var gameObject = new GameObject("FrameDispatcher");
                    DontDestroyOnLoad(gameObject);
                    s_Instance = gameObject.AddComponent<FrameDispatcher>();
                }
                return s_Instance;
            }
        }

        void Update() => m_Frames.OnNext(m_FrameCount++);
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            if (component == null)
            {
                return Rx.Empty<Unit>();
            }
            var trigger = component.GetComponent<ObservableUpdateTrigger>() ?? component.gameObject.AddComponent<ObservableUpdateTrigger>();
            return trigger.m_Update;
        }
    }

    /// <summary>
    /// Only state exit and state machine exit are raised in this stub, unlike UniRx's trigger,
    /// which also raises state enter, update, move and IK and state machine enter.
    /// </summary>
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        /// <summary>
        /// Carries only the state info here, unlike UniRx, whose OnStateInfo also carries the
        /// animator and layer index.
        /// </summary>
        public class OnStateInfo
        {
            public AnimatorStateInfo StateInfo { get; }

            public OnStateInfo(AnimatorStateInfo stateInfo)
            {
                StateInfo = stateInfo;
            }
        }

        /// <summary>
        /// Empty in this stub, unlike UniRx, whose OnStateMachineInfo carries the animator and the
        /// state machine path hash.
        /// </summary>
        public class OnStateMachineInfo
        {
        }

        readonly Subject<OnStateInfo> m_OnStateExit = new();
        readonly Subject<OnStateMachineInfo> m_OnStateMachineExit = new();

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) =>
            m_OnStateExit.OnNext(new OnStateInfo(stateInfo));

        public IObservable<OnStateInfo> OnStateExitAsObservable() => m_OnStateExit;

        public override void OnStateMachineExit(Animator animator, int stateMachinePathHash) =>
            m_OnStateMachineExit.OnNext(new OnStateMachineInfo());

        public IObservable<OnStateMachineInfo> OnStateMachineExitAsObservable() => m_OnStateMachineExit;
    }
}

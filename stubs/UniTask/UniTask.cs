// Small working replacement for UniTask: UniTask, UniTask<T> and UniTaskVoid are awaitable, with
// async method builders, and hand on to System.Threading.Tasks. Continuations run on the thread that
// completes the task, with no SynchronizationContext captured; Delay counts frame time on the Unity
// stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Update,
        LateUpdate,
    }

    [AsyncMethodBuilder(typeof(CompilerServices.AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        internal readonly Task m_Task;

        internal UniTask(Task task)
        {
            m_Task = task;
        }

        internal Task AsTask() => m_Task ?? Task.CompletedTask;

        public static UniTask CompletedTask => default;

        /// <summary>
        /// A Task stands behind every awaiter, so a UniTask here can be awaited any number of
        /// times. UniTask itself allows only one await on most of its tasks, so code that awaits
        /// twice can pass here and fail there.
        /// </summary>
        public Awaiter GetAwaiter() => new Awaiter(AsTask());

        /// <summary>
        /// UniTask hands a fault from Forget to UniTaskScheduler, which by default logs it through
        /// Unity's Debug.LogException. Here it goes to standard error through Forgetting.Watch
        /// instead.
        /// </summary>
        public void Forget() => Forgetting.Watch(AsTask());

        public static UniTask WhenAll(IEnumerable<UniTask> tasks) => new UniTask(Task.WhenAll(tasks.Select(task => task.AsTask())));

        public static void Void(Func<CancellationToken, UniTask> asyncAction, CancellationToken cancellationToken) =>
            asyncAction(cancellationToken).Forget();

        /// <summary>Completes once that much frame time has passed, counted from the next frame.</summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
                                    CancellationToken cancellationToken = default) =>
            new UniTask(FrameRunner.Instance.Delay((float)delayTimeSpan.TotalSeconds, cancellationToken));

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Task m_Task;

            internal Awaiter(Task task)
            {
                m_Task = task;
            }

            public bool IsCompleted => m_Task.IsCompleted;
            public void GetResult() => m_Task.GetAwaiter().GetResult();
            public void OnCompleted(Action continuation) => Inline.Continue(m_Task, continuation);
            public void UnsafeOnCompleted(Action continuation) => Inline.Continue(m_Task, continuation);
        }
    }

    [AsyncMethodBuilder(typeof(CompilerServices.AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        internal readonly Task<T> m_Task;

        internal UniTask(Task<T> task)
        {
            m_Task = task;
        }

        internal Task<T> AsTask() => m_Task ?? Task.FromResult(default(T));

        public Awaiter GetAwaiter() => new Awaiter(AsTask());

        public static implicit operator UniTask(UniTask<T> task) => new UniTask(task.AsTask());

        public UniTask<(bool IsCanceled, T Result)> SuppressCancellationThrow() => new UniTask<(bool, T)>(Suppress(AsTask()));

        static async Task<(bool, T)> Suppress(Task<T> task)
        {
            try
            {
                return (false, await new UniTask<T>(task));
            }
            catch (OperationCanceledException)
            {
                return (true, default);
            }
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Task<T> m_Task;

            internal Awaiter(Task<T> task)
            {
                m_Task = task;
            }

            public bool IsCompleted => m_Task.IsCompleted;
            public T GetResult() => m_Task.GetAwaiter().GetResult();
            public void OnCompleted(Action continuation) => Inline.Continue(m_Task, continuation);
            public void UnsafeOnCompleted(Action continuation) => Inline.Continue(m_Task, continuation);
        }
    }

    [AsyncMethodBuilder(typeof(CompilerServices.AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        /// <summary>An exception of the method has already gone to standard error.</summary>
        public void Forget()
        {
        }
    }

    public class UniTaskCompletionSource
    {
        readonly TaskCompletionSource m_Source = new();

        public UniTask Task => new UniTask(m_Source.Task);
        public bool TrySetResult() => m_Source.TrySetResult();
        public bool TrySetCanceled(CancellationToken cancellationToken = default) => m_Source.TrySetCanceled(cancellationToken);
    }

    public static class Progress
    {
        public static IProgress<T> Create<T>(Action<T> handler) => new Handler<T>(handler);

        /// <summary>Reports at once on the caller's thread, unlike System.Progress.</summary>
        sealed class Handler<T> : IProgress<T>
        {
            readonly Action<T> m_Handler;

            public Handler(Action<T> handler)
            {
                m_Handler = handler;
            }

            public void Report(T value) => m_Handler(value);
        }
    }

    public static class UniTaskObservableExtensions
    {
        /// <summary>The first value, as useFirstValue asks, the only form called; cancelled by the token.</summary>
        public static UniTask<T> ToUniTask<T>(this IObservable<T> source, bool useFirstValue = false, CancellationToken cancellationToken = default)
        {
            var completion = new TaskCompletionSource<T>();
            if (cancellationToken.IsCancellationRequested)
            {
                completion.TrySetCanceled(cancellationToken);
                return new UniTask<T>(completion.Task);
            }
            var observer = new FirstObserver<T>(completion);
            var registration = cancellationToken.Register(() =>
            {
                completion.TrySetCanceled(cancellationToken);
                observer.Subscription?.Dispose();
            });
            observer.Subscription = source.Subscribe(observer);
            if (completion.Task.IsCompleted)
            {
                observer.Subscription.Dispose();
            }
            completion.Task.ContinueWith(_ => registration.Dispose(), TaskContinuationOptions.ExecuteSynchronously);
            return new UniTask<T>(completion.Task);
        }

        sealed class FirstObserver<T> : IObserver<T>
        {
            readonly TaskCompletionSource<T> m_Completion;

            public IDisposable Subscription;

            public FirstObserver(TaskCompletionSource<T> completion)
            {
                m_Completion = completion;
            }

            public void OnNext(T value)
            {
                if (m_Completion.TrySetResult(value))
                {
                    Subscription?.Dispose();
                }
            }

            public void OnError(Exception error) => m_Completion.TrySetException(error);

            public void OnCompleted() => m_Completion.TrySetException(new InvalidOperationException("The sequence completed with no element."));
        }
    }

    public static class CancellationTokenSourceExtensions
    {
        /// <summary>Cancelled when the component's object is destroyed.</summary>
        public static CancellationToken GetCancellationTokenOnDestroy(this Component component)
        {
            if (component == null)
            {
                return new CancellationToken(true);
            }
            var trigger = component.GetComponent<AsyncDestroyTrigger>() ?? component.gameObject.AddComponent<AsyncDestroyTrigger>();
            return trigger.m_Source.Token;
        }
    }

    internal sealed class AsyncDestroyTrigger : MonoBehaviour
    {
        internal readonly CancellationTokenSource m_Source = new();

        void OnDestroy() => m_Source.Cancel();
    }

    /// <summary>Runs the frame-time delays each Update.</summary>
    internal sealed class FrameRunner : MonoBehaviour
    {
        static FrameRunner s_Instance;
        readonly List<Waiting> m_Delays = new();

        sealed class Waiting
        {
            public readonly TaskCompletionSource Completion = new();
            public float Seconds;
            public float Elapsed;
            public CancellationToken Token;
        }

        internal static FrameRunner Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    var gameObject = new GameObject("UniTaskFrameRunner");
                    DontDestroyOnLoad(gameObject);
                    s_Instance = gameObject.AddComponent<FrameRunner>();
                }
                return s_Instance;
            }
        }

        /// <summary>
        /// Delay passes on only the seconds and the token, and drops ignoreTimeScale and
        /// delayTiming. Every delay therefore ticks in this Update on Time.deltaTime. UniTask
        /// instead runs the delay at the player-loop stage that delayTiming names, and uses
        /// unscaled time when ignoreTimeScale is true.
        /// </summary>
        internal Task Delay(float seconds, CancellationToken cancellationToken)
        {
            var delay = new Waiting { Seconds = seconds, Token = cancellationToken };
            m_Delays.Add(delay);
            return delay.Completion.Task;
        }

        void Update()
        {
            foreach (var delay in m_Delays.ToArray())
            {
                if (delay.Token.IsCancellationRequested)
                {
                    delay.Completion.TrySetCanceled(delay.Token);
                }
                else if ((delay.Elapsed += UnityEngine.Time.deltaTime) >= delay.Seconds)
                {
                    delay.Completion.TrySetResult();
                }
                else
                {
                    continue;
                }
                m_Delays.Remove(delay);
            }
        }
    }

    /// <summary>
    /// A continuation runs at once on the completing thread, even where a SynchronizationContext
    /// (a test runner's) would make an awaiter's continuation go to the thread pool.
    /// </summary>
    internal static class Inline
    {
        public static void Continue(Task task, Action continuation) => task.ContinueWith(_ => continuation(),
            CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
    }

    internal static class Forgetting
    {
        /// <summary>A fault is written to standard error instead of being lost.</summary>
        public static void Watch(Task task) => task.ContinueWith(t => Console.Error.WriteLine(t.Exception.InnerException),
            CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
    }
}

namespace Cysharp.Threading.Tasks.CompilerServices
{
    public struct AsyncUniTaskMethodBuilder
    {
        AsyncTaskMethodBuilder m_Builder;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { m_Builder = AsyncTaskMethodBuilder.Create() };
        public UniTask Task => new UniTask(m_Builder.Task);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => m_Builder.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => m_Builder.SetStateMachine(stateMachine);
        public void SetResult() => m_Builder.SetResult();
        public void SetException(Exception exception) => m_Builder.SetException(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => m_Builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => m_Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        AsyncTaskMethodBuilder<T> m_Builder;

        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T> { m_Builder = AsyncTaskMethodBuilder<T>.Create() };
        public UniTask<T> Task => new UniTask<T>(m_Builder.Task);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => m_Builder.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => m_Builder.SetStateMachine(stateMachine);
        public void SetResult(T result) => m_Builder.SetResult(result);
        public void SetException(Exception exception) => m_Builder.SetException(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => m_Builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => m_Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    public struct AsyncUniTaskVoidMethodBuilder
    {
        AsyncTaskMethodBuilder m_Builder;

        public static AsyncUniTaskVoidMethodBuilder Create() => new AsyncUniTaskVoidMethodBuilder { m_Builder = AsyncTaskMethodBuilder.Create() };
        public UniTaskVoid Task
        {
            get
            {
                Forgetting.Watch(m_Builder.Task);
                return default;
            }
        }
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => m_Builder.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => m_Builder.SetStateMachine(stateMachine);
        public void SetResult() => m_Builder.SetResult();
        public void SetException(Exception exception) => m_Builder.SetException(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => m_Builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => m_Builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}

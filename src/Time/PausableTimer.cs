/*
 * Waits a number of seconds of Unity frame time, not counting frames spent paused. Pause and
 * Resume only flip the flag that each frame checks. Cancellation ends the wait by completing the
 * task normally rather than cancelling it.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UniRx;

namespace ObnoZo.Time
{
    sealed class PausableTimer : IPausable
    {
        UniTaskCompletionSource m_CompletionSource = null;
        System.IDisposable m_Disposable;

        ReactiveProperty<bool> m_isPausing = new(false);
        public IReadOnlyReactiveProperty<bool> IsPausing => m_isPausing;

        public UniTask Wait(float seconds, CancellationToken cancellationToken = default)
        {
            var elapsedTime = 0f;

            m_CompletionSource = new UniTaskCompletionSource();
            // The counter and the fields belong to the latest Wait call, so FinishUpdate acts on
            // that one.
            m_Disposable = Observable.EveryUpdate().Subscribe(_ =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    FinishUpdate();
                    return;
                }

                if (IsPausing.Value) return;

                elapsedTime += UnityEngine.Time.deltaTime;
                // With seconds 0.5 at 60 frames a second, about 30 unpaused frames pass; zero or
                // less completes on the first frame.
                if (elapsedTime >= seconds)
                {
                    FinishUpdate();
                }
            });

            return m_CompletionSource.Task;
        }

        private void FinishUpdate()
        {
            m_CompletionSource.TrySetResult();
            m_Disposable.Dispose();
        }

        public void Pause()
        {
            if (!m_isPausing.Value)
            {
                m_isPausing.Value = true;
            }
        }

        public void Resume()
        {
            if (m_isPausing.Value)
            {
                m_isPausing.Value = false;
            }
        }
    }
}

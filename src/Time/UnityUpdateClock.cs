/*
 * Clock that emits Unity's frame delta through OnUpdated on every frame it is not paused; frames
 * that pass while paused are dropped, not accumulated. Pause and Resume only set the flag, and
 * Dispose stops the frame subscription and disposes the streams.
 */
using UniRx;

namespace ObnoZo.Time
{
    class UnityUpdateClock : IPausableClock
    {
        System.IDisposable m_Disposable;

        Subject<float> m_OnUpdated = new();
        public System.IObservable<float> OnUpdated => m_OnUpdated;

        ReactiveProperty<bool> m_isPausing = new(false);
        public IReadOnlyReactiveProperty<bool> IsPausing => m_isPausing;

        public UnityUpdateClock()
        {
            m_Disposable = Observable.EveryUpdate().Subscribe(_ =>
            {
                // The emitted delta is Unity's scaled deltaTime, so Time.timeScale also slows this
                // clock.
                if (!m_isPausing.Value) m_OnUpdated.OnNext(UnityEngine.Time.deltaTime);
            });
        }

        public void Dispose()
        {
            m_isPausing.Dispose();
            m_Disposable?.Dispose();
            m_OnUpdated.Dispose();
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

/*
 * Base state that is also a clock: Update is skipped once the state is finished or while it is
 * paused. Otherwise Update emits the delta through OnUpdated and then runs the subclass's
 * UpdateImpl. Pause and Resume do nothing when already in the requested state, and they call their
 * before and after hooks around the IsPausing change, so IsPausing observers react between the two
 * hooks.
 */
using System;
using UniRx;

namespace ObnoZo.StateMachine
{
    public class PausableStateBase : IState, Time.IClock
    {
        public bool IsFinished { get; protected set; } = false;

        ReactiveProperty<bool> m_isPausing = new(false);
        public UniRx.IReadOnlyReactiveProperty<bool> IsPausing => m_isPausing;

        Subject<float> m_OnUpdated = new();
        public IObservable<float> OnUpdated => m_OnUpdated;

        protected UniRx.CompositeDisposable Disposables { get; } = new CompositeDisposable();

        protected virtual void UpdateImpl(float deltaSeconds) { }

        protected virtual void OnPausing() { }
        protected virtual void OnPaused() { }
        protected virtual void OnResuming() { }
        protected virtual void OnResumed() { }


        public virtual void Dispose()
        {
            m_isPausing.Dispose();
            m_OnUpdated.Dispose();
            Disposables.Dispose();
        }

        public void Update(float deltaSeconds)
        {
            if (IsFinished) return;
            // Ticks that arrive while paused are dropped, not saved up, so no time catches up on
            // Resume.
            if (m_isPausing.Value) return;

            m_OnUpdated.OnNext(deltaSeconds);
            UpdateImpl(deltaSeconds);
        }

        public void Pause()
        {
            if (m_isPausing.Value) return;

            OnPausing();
            m_isPausing.Value = true;
            OnPaused();
        }

        public void Resume()
        {
            if (!m_isPausing.Value) return;

            OnResuming();
            m_isPausing.Value = false;
            OnResumed();
        }
    }
}

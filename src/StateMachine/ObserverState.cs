/*
 * Finishes a state when an observable completes. Completion only raises a flag, and the state's
 * next update turns the flag into IsFinished, so finishing always happens on an update.
 */
using ObnoZo.Time;
using System;
using UniRx;

namespace ObnoZo.StateMachine
{
    /// <summary>
    /// Observableの完了に応じて終了する状態です
    /// </summary>
    public sealed class ObserverState<T> : PausableStateBase
    {
        public ObserverState(IObservable<T> stream)
        {
            // Emitted values are ignored; only completion counts.
            stream
                .SubscribeOnCompleted(() => m_isFinishing = true)
                .AddTo(Disposables);
        }

        protected override void UpdateImpl(float deltaSeconds)
        {
            if (m_isFinishing && !IsFinished)
            {
                IsFinished = true;
                m_isFinishing = false;
            }
        }

        private bool m_isFinishing;
    }
}

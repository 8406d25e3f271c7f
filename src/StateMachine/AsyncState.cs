/*
 * Wraps an async function as a state: the first unpaused Update starts it with a token owned by
 * this state. An Update that runs after the function has returned marks the state finished; if the
 * function completes without awaiting, that is the same Update. Disposing cancels the token, and
 * an optional pausable is made to follow this state's pause.
 */
using Cysharp.Threading.Tasks;
using ObnoZo.Time;
using System;
using System.Threading;
using UniRx;

namespace ObnoZo.StateMachine
{
    public sealed class AsyncState : PausableStateBase
    {
        bool m_isFinishing = false;
        Func<CancellationToken, UniTask> m_Func;
        CancellationTokenSource m_CancellationTokenSource;

        public AsyncState(Func<CancellationToken, UniTask> func, IPausable pausable = null)
        {
            m_Func = func;
            if (pausable != null)
            {
                // The subscription is held in Disposables, so base Dispose ends it.
                this.Subscribe(pausable).AddTo(Disposables);
            }
        }

        protected override void UpdateImpl(float deltaSeconds)
        {
            if (m_CancellationTokenSource == null)
            {
                m_CancellationTokenSource = new CancellationTokenSource();
                UniTask.Void(async token =>
                {
                    await m_Func(token);

                    // A function that returns after Dispose has cancelled the token does not flag
                    // completion.
                    if (token.IsCancellationRequested) return;
                    m_isFinishing = true;
                }, m_CancellationTokenSource.Token);
            }

            // Requirements to finish
            if (m_isFinishing && !IsFinished) IsFinished = true;
        }

        public override void Dispose()
        {
            base.Dispose();
            m_CancellationTokenSource?.Cancel();
        }
    }
}

/*
 * Runs the states yielded by a subclass one after another, starting the enumeration on the first
 * unpaused update. Each update goes to the current state, and a finished state has its pause link
 * and itself disposed before the next one is taken. Each current state follows this machine's
 * pause, and the machine finishes when the states run out.
 */
using ObnoZo.Time;
using System.Collections.Generic;

namespace ObnoZo.StateMachine
{
    public abstract class StateMachineBase : PausableStateBase
    {
        bool m_isInitialized = false;
        IEnumerator<IState> m_Enumerator;
        System.IDisposable m_CurrentDisposable;

        protected override void UpdateImpl(float deltaSeconds)
        {
            if (!m_isInitialized)
            {
                m_isInitialized = true;

                m_Enumerator = GetStateEnumerable().GetEnumerator();

                // An empty sequence finishes the machine on its first update.
                if (!m_Enumerator.MoveNext())
                {
                    IsFinished = true;
                    return;
                }

                m_CurrentDisposable = this.Subscribe(m_Enumerator.Current);
            }

            m_Enumerator.Current.Update(deltaSeconds);

            if (m_Enumerator.Current.IsFinished)
            {
                m_CurrentDisposable.Dispose();
                m_Enumerator.Current.Dispose();

                // The next state gets its first update on the following tick, not on this one.
                if (!m_Enumerator.MoveNext())
                {
                    m_CurrentDisposable = null;
                    IsFinished = true;
                    return;
                }

                m_CurrentDisposable = this.Subscribe(m_Enumerator.Current);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            m_CurrentDisposable?.Dispose();

            if (m_Enumerator != null && !IsFinished)
            {
                m_Enumerator.Current.Dispose();
            }
        }

        protected abstract IEnumerable<IState> GetStateEnumerable();
    }
}

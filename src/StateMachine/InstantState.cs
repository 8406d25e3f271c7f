/*
 * A state that runs an optional action once, on its first unpaused update, and finishes in that
 * same update; without an action it just finishes.
 */
using ObnoZo.Time;
using System;

namespace ObnoZo.StateMachine
{
    public sealed class InstantState : PausableStateBase
    {
        Action m_Action;

        public InstantState(Action action)
        {
            m_Action = action;
        }

        public InstantState()
        {
            m_Action = null;
        }

        protected override void UpdateImpl(float deltaSeconds)
        {
            m_Action?.Invoke();
            IsFinished = true;
        }
    }
}

/*
 * Component form of a pause switch: Pause and Resume ignore calls that would not change the state.
 * They run overridable hooks just before and just after IsPausing changes, so a subclass can act
 * on either side of the observers.
 */
using ObnoZo.Time;
using UniRx;
using UnityEngine;

namespace ObnoZo.Time
{
    public class PausableBehaviour : MonoBehaviourEx, IPausable
    {
        public IReadOnlyReactiveProperty<bool> IsPausing => m_isPausing;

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

        protected virtual void OnPausing() { }

        protected virtual void OnPaused() { }

        protected virtual void OnResuming() { }

        protected virtual void OnResumed() { }

        ReactiveProperty<bool> m_isPausing = new(false);
    }
}

/*
 * Pauses and resumes a group of animators and pausables together. Pause records each animator's
 * speed, sets it to zero and pauses every pausable before raising the flag. Resume restores the
 * recorded speeds and resumes the pausables. Both do nothing when the group is already in the
 * requested state.
 */
using ObnoZo.Time;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace ObnoZo.Time
{
    public sealed class CompositePausables : IPausable
    {
        List<Animator> m_Animators = new();
        Dictionary<Animator, float> m_AnimatorSpeedOrigin = new();

        List<IPausable> m_Pausables = new();

        ReactiveProperty<bool> m_isPausing = new(false);
        public IReadOnlyReactiveProperty<bool> IsPausing => m_isPausing;

        public void Pause()
        {
            if (m_isPausing.Value) return;

            m_AnimatorSpeedOrigin.Clear();
            // Each animator may appear in the list only once, since Dictionary.Add throws on a
            // repeated key.
            for (var i = 0; i < m_Animators.Count; ++i)
            {
                m_AnimatorSpeedOrigin.Add(m_Animators[i], m_Animators[i].speed);
                m_Animators[i].speed = 0;
            }

            for (int i = 0; i < m_Pausables.Count; ++i)
            {
                m_Pausables[i].Pause();
            }

            m_isPausing.Value = true;
        }

        public void Resume()
        {
            if (!m_isPausing.Value) return;

            for (int i = 0; i < m_Animators.Count; ++i)
            {
                // A recorded speed of 1.5 is put back as 1.5; an animator with no recorded speed
                // gets 1.
                m_Animators[i].speed = m_AnimatorSpeedOrigin.ContainsKey(m_Animators[i]) ? m_AnimatorSpeedOrigin[m_Animators[i]] : 1;
            }

            for (int i = 0; i < m_Pausables.Count; ++i)
            {
                m_Pausables[i].Resume();
            }

            m_isPausing.Value = false;
        }

        public System.IDisposable Add(Animator animator)
        {
            m_Animators.Add(animator);
            // Recording the speed now lets Resume restore it instead of falling back to 1.
            if (m_isPausing.Value)
            {
                m_AnimatorSpeedOrigin.Add(animator, animator.speed);
            }

            return Disposable.Create(() =>
            {
                // Only the list entry is removed; a recorded speed stays until the next Pause
                // clears the map.
                m_Animators.Remove(animator);
            });
        }

        public System.IDisposable Add(IPausable pausable)
        {
            m_Pausables.Add(pausable);
            return Disposable.Create(() =>
            {
                m_Pausables.Remove(pausable);
            });
        }

        public void Remove(IPausable pausable)
        {
            m_Pausables.Remove(pausable);
        }
    }
}

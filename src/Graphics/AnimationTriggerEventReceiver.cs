/*
 * Lets Unity messaging, such as animation events, set a trigger on a serialized Animator.
 */
using UnityEngine;

namespace ObnoZo.Graphics
{
    internal sealed class AnimationTriggerEventReceiver : MonoBehaviourEx
    {
        [SerializeField] private Animator m_Animator = default;

        private void SetTrigger(string trigger)
        {
            m_Animator.SetTrigger(trigger);
        }
    }
}

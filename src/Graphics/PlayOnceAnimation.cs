/*
 * Destroys its whole GameObject the first time the animator's state machine is exited, as reported
 * by ObservableStateMachineTrigger.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace ObnoZo.Graphics
{
    internal sealed class PlayOnceAnimation : MonoBehaviourEx
    {
        [SerializeField] private Animator m_Animator = default;

        private void Start()
        {
            m_Animator.GetBehaviour<ObservableStateMachineTrigger>()
                    .OnStateMachineExitAsObservable()
                    .Subscribe(_ => Destroy(gameObject))
                    .AddTo(this);
        }
    }
}

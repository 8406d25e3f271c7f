/*
 * Republishes hand catch and release animation events as four UniRx streams, one per hand and
 * action. Unity calls the private handlers by name when a clip event with a matching function name
 * fires, so this component must sit on the Animator's GameObject. Each handler forwards the
 * event's string and int parameters into its subject. HumanLocatorController subscribes to the
 * exposed observables in its Start.
 */
using System;
using UnityEngine;
using UniRx;

namespace ObnoZo.Graphics
{
    public class HandBindEventReceiver : MonoBehaviourEx
    {
        /// <summary>
        /// Catch streams carry the prop locator path first, and release streams carry the locator
        /// index first. This follows how the event sheet fills the string parameter differently for
        /// each kind.
        /// </summary>
        private Subject<(string propLocatorPath, int locatorIndex)> m_CatchedByRightHand = new Subject<(string, int)>();
        private Subject<(string propLocatorPath, int locatorIndex)> m_CatchedByLeftHand = new Subject<(string, int)>();
        
        private Subject<(int locatorIndex, string transferLocatorName)> m_ReleasedByRightHand = new Subject<(int, string)>();
        private Subject<(int locatorIndex, string transferLocatorName)> m_ReleasedByLeftHand = new Subject<(int, string)>();

        public IObservable<(string propLocatorPath, int locatorIndex)> CatchedByRightHand => m_CatchedByRightHand;
        public IObservable<(string propLocatorPath, int locatorIndex)> CatchedByLeftHand => m_CatchedByLeftHand;
        public IObservable<(int locatorIndex, string transferLocatorName)> ReleasedByRightHand => m_ReleasedByRightHand;
        public IObservable<(int locatorIndex, string transferLocatorName)> ReleasedByLeftHand => m_ReleasedByLeftHand;


        private void Awake()
        {
            // Ties each subject's disposal to this component, so the subjects are disposed when it
            // is destroyed.
            m_CatchedByRightHand.AddTo(this);
            m_CatchedByLeftHand.AddTo(this);
            m_ReleasedByRightHand.AddTo(this);
            m_ReleasedByLeftHand.AddTo(this);
        }

        /// <summary>
        /// Taking the whole AnimationEvent lets one handler read both the string and the int
        /// parameter.
        /// </summary>
        private void CatchByRightHand(AnimationEvent animationEvent)
        {
            m_CatchedByRightHand.OnNext((animationEvent.stringParameter, animationEvent.intParameter));
        }
        
        private void ReleaseByRightHand(AnimationEvent animationEvent)
        {
            m_ReleasedByRightHand.OnNext((animationEvent.intParameter, animationEvent.stringParameter));
        }

        private void CatchByLeftHand(AnimationEvent animationEvent)
        {
            m_CatchedByLeftHand.OnNext((animationEvent.stringParameter, animationEvent.intParameter));
        }
        
        private void ReleaseByLeftHand(AnimationEvent animationEvent)
        {
            m_ReleasedByLeftHand.OnNext((animationEvent.intParameter, animationEvent.stringParameter));
        }
    }
}

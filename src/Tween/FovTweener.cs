/*
 * Moves the field of view of the Camera on this GameObject from its current value to a target
 * through the base transition.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace ObnoZo.Tween
{
    public class FovTweener : TweenerBase
    {
        private Camera m_TargetCamera;
        private float m_FovOrigin;
        private float m_FovDestination;

        protected override void Awake()
        {
            base.Awake();

            m_TargetCamera = GetComponent<Camera>();
        }

        protected override void InterpolateImpl(float ratio)
        {
            // From 60 to 40 at ratio 0.25 this gives 60 × 0.75 + 40 × 0.25 = 55.
            m_TargetCamera.fieldOfView = m_FovOrigin * (1 - ratio) + m_FovDestination * ratio;
        }

        protected override void FinishImpl()
        {
            m_TargetCamera.fieldOfView = m_FovDestination;
        }

        public UniTask StartTransition(float destination, float duration, float delay = 0, bool isExit = false, CancellationToken cancellationToken = default)
        {
            // The value is read at call time, so a new transition starts from wherever a running
            // one left the camera.
            m_FovOrigin = m_TargetCamera.fieldOfView;
            m_FovDestination = destination;

            return StartTransition(duration, delay, isExit, cancellationToken);
        }

        public void SetFov(float fovDegrees)
        {
            m_TargetCamera.fieldOfView = fovDegrees;
        }
    }
}

/*
 * Tweens this transform's local scale from its current value to a target through the base
 * transition; only local scale is touched.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace ObnoZo.Tween
{
    public class ScaleTweener : TweenerBase
    {
        private Vector3 m_ScaleOrigin;
        private Vector3 m_ScaleDestination;

        protected override void InterpolateImpl(float ratio)
        {
            // From (1,1,1) to (2,2,2) at ratio 0.5 this gives (1.5,1.5,1.5).
            Transform.localScale = m_ScaleOrigin * (1 - ratio) + m_ScaleDestination * ratio;
        }

        protected override void FinishImpl()
        {
            Transform.localScale = m_ScaleDestination;
        }

        public UniTask StartTransition(Vector3 destination, float duration, float delay = 0, bool isExit = false, CancellationToken cancellationToken = default)
        {
            // Captured at call time, so an interrupted scale change resumes from the current size.
            m_ScaleOrigin = Transform.localScale;
            m_ScaleDestination = destination;

            return StartTransition(duration, delay, isExit, cancellationToken);
        }

        public void SetScale(Vector3 scale)
        {
            Transform.localScale = scale;
        }
    }
}

/*
 * Moves this transform from its current position to a target, in world or local space, through the
 * base transition.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace ObnoZo.Tween
{
    public class PositionTweener : TweenerBase
    {
        private bool m_isGlobal;
        private Vector3 m_PosOrigin;
        private Vector3 m_PosDestination;

        protected override void InterpolateImpl(float ratio)
        {
            // Straight-line mix: from (0,0,0) to (10,0,0) at ratio 0.3 this gives (3,0,0).
            SetPosition(m_PosOrigin * (1 - ratio) + m_PosDestination * ratio, m_isGlobal);
        }

        protected override void FinishImpl()
        {
            SetPosition(m_PosDestination, m_isGlobal);
        }

        public UniTask StartTransition(Vector3 destination, bool isGlobal, float duration, float delay = 0, bool isExit = false, CancellationToken cancellationToken = default)
        {
            m_isGlobal = isGlobal;
            // The origin is read in the same space as the destination, so both are world or both
            // are local.
            m_PosOrigin = isGlobal ? Transform.position : Transform.localPosition;
            m_PosDestination = destination;

            return StartTransition(duration, delay, isExit, cancellationToken);
        }

        /// <summary>
        /// Writes the world position when isGlobal is true, otherwise the local position.
        /// </summary>
        public void SetPosition(Vector3 position, bool isGlobal)
        {
            if (isGlobal)
            {
                Transform.position = position;
                return;
            }

            Transform.localPosition = position;
        }
    }
}

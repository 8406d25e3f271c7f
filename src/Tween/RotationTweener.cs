/*
 * Turns this transform from its current rotation to a target, in world or local space, through the
 * base transition.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace ObnoZo.Tween
{
    public class RotationTweener : TweenerBase
    {
        private bool m_isGlobal;
        private Quaternion m_RotationOrigin;
        private Quaternion m_RotationDestination;

        protected override void InterpolateImpl(float ratio)
        {
            // Spherical interpolation: from identity to 90 degrees about Y at ratio 0.5 this gives
            // 45 degrees about Y.
            SetRotation(Quaternion.Slerp(m_RotationOrigin, m_RotationDestination, ratio), m_isGlobal);
        }

        protected override void FinishImpl()
        {
            // Sets the exact target, since the interpolated frames stop short of the end.
            SetRotation(m_RotationDestination, m_isGlobal);
        }

        public UniTask StartTransition(Quaternion destination, bool isGlobal, float duration, float delay = 0, bool isExit = false, CancellationToken cancellationToken = default)
        {
            m_isGlobal = isGlobal;
            // Origin and destination share a space, as chosen by isGlobal.
            m_RotationOrigin = isGlobal ? Transform.rotation : Transform.localRotation;
            m_RotationDestination = destination;

            return StartTransition(duration, delay, isExit, cancellationToken);
        }

        public void SetRotation(Quaternion rotation, bool isGlobal)
        {
            if (isGlobal)
            {
                Transform.rotation = rotation;
                return;
            }

            Transform.localRotation = rotation;
        }
    }
}

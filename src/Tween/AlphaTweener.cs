/*
 * Fades the alpha of the Graphic on this GameObject from its current value to a target through the
 * base transition, leaving the color channels alone.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Tween
{
    public class AlphaTweener : TweenerBase
    {
        private Graphic m_TargetGraphic;
        private float m_AlphaOrigin;
        private float m_AlphaDestination;

        protected override void Awake()
        {
            base.Awake();

            m_TargetGraphic = GetComponent<Graphic>();
        }

        protected override void InterpolateImpl(float ratio)
        {
            var c = m_TargetGraphic.color;
            // Linear mix: from 0.2 to 1 at ratio 0.5 this gives 0.6.
            c.a = m_AlphaOrigin * (1 - ratio) + m_AlphaDestination * ratio;
            m_TargetGraphic.color = c;
        }

        protected override void FinishImpl()
        {
            var c = m_TargetGraphic.color;
            c.a = m_AlphaDestination;
            m_TargetGraphic.color = c;
        }

        public UniTask StartTransition(float destination, float duration, float delay = 0, bool isExit = false, CancellationToken cancellationToken = default)
        {
            // The origin is read at call time, so a fade started mid-fade continues from the
            // present alpha.
            m_AlphaOrigin = m_TargetGraphic.color.a;
            m_AlphaDestination = destination;

            return StartTransition(duration, delay, isExit, cancellationToken);
        }

        /// <summary>
        /// Sets alpha directly; a running fade overwrites it on its next frame.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            var c = m_TargetGraphic.color;
            c.a = alpha;
            m_TargetGraphic.color = c;
        }
    }
}

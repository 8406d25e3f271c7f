/*
 * Shows and hides a UI element by scaling it, through the required ScaleTweener, between zero and
 * one over the duration chosen by m_DurationType. Enter and Exit return the tweener's task, so
 * callers can await the animation.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;
using ObnoZo.Tween;
using ObnoZo.Time;


namespace ObnoZo.UI
{

    [RequireComponent(typeof(ScaleTweener))]
    public class UIScaleElement : PausableBehaviour, IUIElement, IEnterable
    {
        [SerializeField]
        private AnimationDurationType m_DurationType;
       


        private ScaleTweener m_ScaleTweener;



        private void Awake()
        {
            m_ScaleTweener = GetComponent<ScaleTweener>();
            this.Subscribe(m_ScaleTweener);
        }
        
        
        /// <summary>
        /// スケールのアニメーションで表示されます。
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public UniTask Enter(CancellationToken cancellationToken)
        {
            // The scale is reset to zero first, so Enter always grows from nothing to full size,
            // even when it interrupts an Exit.
            m_ScaleTweener.SetScale(Vector3.zero);
            return m_ScaleTweener.StartTransition(Vector3.one, 
                CommonConst.GetAnimationDuration(m_DurationType), 0f, false, cancellationToken);
        }

        public UniTask Exit(CancellationToken cancellationToken)
        {
            // Exit shrinks from whatever scale the element has, so a half-finished Enter shrinks
            // from there.
            return m_ScaleTweener.StartTransition(Vector3.zero,
                    CommonConst.GetAnimationDuration(m_DurationType), 0f, true, cancellationToken);
        }
    }
}

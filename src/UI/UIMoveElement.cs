/*
 * Shows and hides a UI element by sliding it, through the required PositionTweener, between its
 * resting position and that position plus m_ExitingOffset. Enter snaps to the offset position and
 * tweens back, and Exit tweens out. Both return the tweener's task. Awake records the resting
 * position, so it must run before either call.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using ObnoZo.Tween;
using UnityEngine;
using ObnoZo.Time;

namespace ObnoZo.UI
{
    [RequireComponent(typeof(PositionTweener))]
    public class UIMoveElement : PausableBehaviour, IUIElement, IEnterable
    {
        [SerializeField]
        private AnimationDurationType m_DurationType;
        /// <summary>
        /// 表示位置からのオフセット。
        /// Enter()時に表示位置 + Offset位置から、
        /// 表示位置へ移動するアニメーションを行う。
        /// </summary>
        [SerializeField]
        private Vector2 m_ExitingOffset;


        /// <summary>
        /// Example: a resting position of (0,0,0) with an offset of (0,-50) gives a hidden position
        /// of (0,-50,0).
        /// </summary>
        private Vector3 ExitingPosition { get => m_EnteringPosition + (Vector3)m_ExitingOffset; }

        private PositionTweener m_PositionTweener;
        private Vector3 m_EnteringPosition;

        private void Awake()
        {
            m_PositionTweener = GetComponent<PositionTweener>();
            this.Subscribe(m_PositionTweener);

            // The world position at Awake becomes the resting spot. Later moves of the object do
            // not update it.
            m_EnteringPosition = transform.position;
        }

        public UniTask Enter(CancellationToken cancellationToken)
        {
            // Snapping first makes Enter always start from the offset position, even if the
            // element is already shown or in the middle of exiting.
            m_PositionTweener.SetPosition(ExitingPosition, true);
            return m_PositionTweener.StartTransition(m_EnteringPosition, true,
                CommonConst.GetAnimationDuration(m_DurationType), 0f, false,
                cancellationToken);
        }

        public UniTask Exit(CancellationToken cancellationToken)
        {
            // Exit starts from wherever the element currently is, so an unfinished Enter slides
            // out from there.
            return m_PositionTweener.StartTransition(ExitingPosition, true,
                CommonConst.GetAnimationDuration(m_DurationType), 0f, true, cancellationToken);
        }
    }
}

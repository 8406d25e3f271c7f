/*
 * Drives a timed transition for a subclass. StartTransition follows this component's Update, adds
 * unpaused frame time and waits out the delay. It then maps elapsed time through the enter or exit
 * curve into InterpolateImpl, and finally calls FinishImpl and completes the returned task.
 * Subclasses set origin and target first, and Awake must have run so Transform is cached.
 * Cancellation, or the end of the Update stream, completes the task without calling FinishImpl.
 */
using Cysharp.Threading.Tasks;
using ObnoZo.Time;
using System.Threading;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace ObnoZo.Tween
{
    public abstract class TweenerBase : PausableBehaviour
    {
        public Transform Transform { get; private set; }

        [SerializeField] private InterpolateType m_EnterInterpolateType;
        [SerializeField] private InterpolateType m_ExitInterpolateType;

        private UniTaskCompletionSource m_CompletionSource = null;
        private System.IDisposable m_Disposable;

        protected virtual void Awake()
        {
            Transform = transform;
        }

        private void FinishUpdate()
        {
            var disposable = m_Disposable;
            // The field is cleared before the task completes, so a transition started by the
            // resumed caller finds no running one to stop; only the local copy is disposed
            // afterwards.
            m_Disposable = null;
            m_CompletionSource.TrySetResult();
            disposable.Dispose();
        }

        protected UniTask StartTransition(float duration, float delay, bool isExit, CancellationToken cancellationToken)
        {
            // A running transition is stopped and its task is completed rather than cancelled, so
            // callers awaiting it resume normally. It completes last, once this transition is set
            // up, so a transition that the resumed code starts takes over from this one.
            UniTaskCompletionSource interruptedSource = null;
            if (m_Disposable != null)
            {
                m_Disposable.Dispose();
                m_Disposable = null;
                interruptedSource = m_CompletionSource;
                m_CompletionSource = null;
            }

            // Already finished
            if (duration == 0)
            {
                // A zero duration jumps straight to the end value, ignoring both the delay and the
                // pause state.
                FinishImpl();
                interruptedSource?.TrySetResult();
                return UniTask.CompletedTask;
            }

            var elapsedTime = 0f;

            m_CompletionSource = new UniTaskCompletionSource();
            // FinishUpdate is also the completion handler, which UniRx's Update trigger fires when
            // the GameObject is destroyed, so an awaiting caller is not left waiting.
            m_Disposable = this.UpdateAsObservable().Subscribe(_ =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    FinishUpdate();
                    return;
                }

                if (IsPausing.Value) return;

                elapsedTime += UnityEngine.Time.deltaTime;

                // With delay 0.5 and duration 1: at elapsed 0.3 the tween still waits, at 1.0 t is
                // 0.5, and at 1.6 it finishes.
                if (delay > 0 && elapsedTime < delay) return;

                if (elapsedTime < delay + duration)
                {
                    var t = (elapsedTime - delay) / duration;
                    var r = TweenUtil.Interpolate(t, isExit ? m_ExitInterpolateType : m_EnterInterpolateType);

                    InterpolateImpl(r);
                }
                else
                {
                    // The last frame writes the exact end value, since the interpolated path only
                    // sees t below 1.
                    FinishImpl();
                    FinishUpdate();
                }
            }, FinishUpdate);

            var task = m_CompletionSource.Task;
            interruptedSource?.TrySetResult();
            return task;
        }

        protected abstract void InterpolateImpl(float ratio);
        protected abstract void FinishImpl();
    }
}

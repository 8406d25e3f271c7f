/*
 * Adds awaitable helpers to Animator that end when a named state is exited. The exit is reported
 * by the ObservableStateMachineTrigger behaviour on the controller. Both helpers link the caller's
 * token with the animator's destroy token and swallow cancellation, so the await ends quietly,
 * with no exception, when either token fires.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UniRx;
using UnityEngine;

namespace ObnoZo.Graphics
{
    public static class AnimatorExtensions
    {
        public static async UniTask PlayAnimation(this Animator animator, string trigger, string stateName = null,
                                            CancellationToken cancellationToken = default)
        {
            // The linked source is disposed after the await, whichever way the await ends.
            using var source = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken,
                animator.GetCancellationTokenOnDestroy());
            animator.SetTrigger(trigger);
            await animator
                        .GetBehaviour<UniRx.Triggers.ObservableStateMachineTrigger>()
                        .OnStateExitAsObservable()
                        .Where(info => info.StateInfo.IsName(stateName ?? trigger))
                        .ToUniTask(useFirstValue: true, source.Token)
                        .SuppressCancellationThrow();
        }

        public static async UniTask WaitStateExit(this Animator animator, string stateName,
                                            CancellationToken cancellationToken = default)
        {
            using var source = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken,
                animator.GetCancellationTokenOnDestroy());
            await animator
                        .GetBehaviour<UniRx.Triggers.ObservableStateMachineTrigger>()
                        .OnStateExitAsObservable()
                        .Where(info => info.StateInfo.IsName(stateName))
                        .ToUniTask(useFirstValue: true, source.Token)
                        .SuppressCancellationThrow();
        }
    }
}
